// Stand-in for Managed DirectX's Microsoft.DirectX.DirectSound, which no registry serves and which
// needs a Windows sound card. It holds only the capture types and members that Lydkort.SoundIn
// calls. It stands for the capture device: while capturing, it writes in real time the samples of
// the WAV file named by the environment variable CAPTURE_WAV (16-bit mono PCM at the capture rate)
// into its circular buffer, silence when the variable is unset or the file has ended, and it
// signals the notification positions that were set.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace Microsoft.DirectX.DirectSound
{
	public enum WaveFormatTag
	{
		Pcm = 1
	}

	public enum LockFlag
	{
		None = 0
	}

	public struct WaveFormat
	{
		public WaveFormatTag FormatTag;
		public short Channels;
		public short BitsPerSample;
		public int SamplesPerSecond;
		public short BlockAlign;
		public int AverageBytesPerSecond;
	}

	public struct BufferPositionNotify
	{
		public int Offset;
		public IntPtr EventNotifyHandle;
	}

	public class CaptureBufferDescription
	{
		public int BufferBytes;
		public WaveFormat Format;
	}

	/// <summary>
	/// The default capture device.
	/// </summary>
	public class Capture
	{
	}

	public class CaptureBuffer
	{
		private byte [] buffer;
		private WaveFormat format;
		private byte [] wav = new byte[0];
		private int wavPosition = 0;
		private int skrivPosition = 0;
		private BufferPositionNotify [] positioner = new BufferPositionNotify[0];
		private EventWaitHandle [] hændelser = new EventWaitHandle[0];
		private Thread optager = null;
		private volatile bool capturing = false;

		public CaptureBuffer(CaptureBufferDescription beskrivelse, Capture capture)
		{
			buffer = new byte[beskrivelse.BufferBytes];
			format = beskrivelse.Format;
			string filnavn = Environment.GetEnvironmentVariable("CAPTURE_WAV");
			if (filnavn != null && filnavn.Length > 0)
				wav = LæsWavData(filnavn);
		}

		public bool Capturing
		{
			get
			{
				return capturing;
			}
		}

		public void Start(bool looping)
		{
			if (capturing)
				return;
			capturing = true;
			optager = new Thread(new ThreadStart(Optag));
			optager.IsBackground = true;
			optager.Start();
		}

		public void Stop()
		{
			capturing = false;
			if (optager != null)
			{
				optager.Join();
				optager = null;
			}
		}

		/// <summary>
		/// Everything before readPosition has been written and may be read.
		/// </summary>
		public void GetCurrentPosition(out int capturePosition, out int readPosition)
		{
			lock (buffer)
			{
				capturePosition = skrivPosition;
				readPosition = skrivPosition;
			}
		}

		public Array Read(int bufferStartingLocation, Type returnedDataType, LockFlag flag, params int [] ranks)
		{
			int antalBytes = ranks[0] * format.BlockAlign;
			byte [] bytes = new byte[antalBytes];
			lock (buffer)
			{
				for (int i = 0; i < antalBytes; i++)
					bytes[i] = buffer[(bufferStartingLocation + i) % buffer.Length];
			}
			Array data = Array.CreateInstance(returnedDataType, ranks[0]);
			Buffer.BlockCopy(bytes, 0, data, 0, antalBytes);
			return data;
		}

		internal void SætPositioner(BufferPositionNotify [] nyePositioner)
		{
			hændelser = new EventWaitHandle[nyePositioner.Length];
			for (int i = 0; i < nyePositioner.Length; i++)
			{
				hændelser[i] = new EventWaitHandle(false, EventResetMode.AutoReset);
				hændelser[i].SafeWaitHandle = new SafeWaitHandle(nyePositioner[i].EventNotifyHandle, false);
			}
			positioner = nyePositioner;
		}

		/// <summary>
		/// Writes as many bytes as the time since Start holds, at the format's byte rate.
		/// </summary>
		private void Optag()
		{
			Stopwatch ur = Stopwatch.StartNew();
			long skrevet = 0;
			while (capturing)
			{
				long skal = ur.ElapsedTicks * format.AverageBytesPerSecond / Stopwatch.Frequency;
				skal -= skal % format.BlockAlign;
				for (; skrevet < skal; skrevet++)
				{
					int signaler = -1;
					lock (buffer)
					{
						buffer[skrivPosition] = wavPosition < wav.Length ? wav[wavPosition++] : (byte)0;
						for (int i = 0; i < positioner.Length; i++)
							if (positioner[i].Offset == skrivPosition)
								signaler = i;
						skrivPosition = (skrivPosition + 1) % buffer.Length;
					}
					if (signaler >= 0)
						hændelser[signaler].Set();
				}
				Thread.Sleep(10);
			}
		}

		/// <summary>
		/// The bytes of the file's data chunk.
		/// </summary>
		private static byte [] LæsWavData(string filnavn)
		{
			byte [] fil = File.ReadAllBytes(filnavn);
			int position = 12;
			while (position + 8 <= fil.Length)
			{
				string id = Encoding.ASCII.GetString(fil, position, 4);
				int størrelse = BitConverter.ToInt32(fil, position + 4);
				if (id == "data")
				{
					byte [] data = new byte[Math.Min(størrelse, fil.Length - position - 8)];
					Array.Copy(fil, position + 8, data, 0, data.Length);
					return data;
				}
				position += 8 + størrelse + (størrelse & 1);
			}
			return new byte[0];
		}
	}

	public class Notify
	{
		private CaptureBuffer buffer;

		public Notify(CaptureBuffer buffer)
		{
			this.buffer = buffer;
		}

		public void SetNotificationPositions(BufferPositionNotify [] positions, int numberOfNotifications)
		{
			BufferPositionNotify [] brugte = new BufferPositionNotify[numberOfNotifications];
			Array.Copy(positions, brugte, numberOfNotifications);
			buffer.SætPositioner(brugte);
		}
	}
}
