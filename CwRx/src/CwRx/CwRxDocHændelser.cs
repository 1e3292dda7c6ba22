/*
 * Declares the two document event delegate types, each taking only EventArgs with no sender.
 */
using System;

namespace CwRx
{
public delegate void ChangedEventHandler (EventArgs e);
public delegate void NytekstEventHandler (EventArgs e);
}
