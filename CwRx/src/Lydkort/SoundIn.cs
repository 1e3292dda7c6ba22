using System;
using System.Threading;
using Microsoft.DirectX.DirectSound;
using CwRx;

namespace Lydkort
{
	/// <summary>
	/// Optager lyd fra lydkortet over DirectSound: 16 bit mono PCM ved dokumentets SampleRate. Et
	/// capture-buffer holder NumberOfNotifications lige store dele, og hver del der fyldes rejser
	/// NyBuffer én gang, på den tråd der kaldte Start, når den har en SynchronizationContext som
	/// Windows Forms' tråd har. Så ændres dokumentets kø aldrig midt i en Paint.
	/// </summary>
	public class SoundIn
	{
		public delegate void NyBufferEventHandler(System.EventArgs e);
		public static event NyBufferEventHandler NyBuffer;

		private const int numberOfNotifications = 10;
		private WaveFormat format;
		private int notifySize;
		private int bufferSize;
		private Capture capture = null;
		private CaptureBuffer lydkortBuffer = null;
		private AutoResetEvent notificationEvent = null;
		private Thread notifyTråd = null;
		private volatile bool optager = false;
		private int næsteOffset = 0;
		private SynchronizationContext kontekst = null;
		private short [] capturedData = new short[0];

		public SoundIn()
		{
			format = new WaveFormat();
			format.FormatTag = WaveFormatTag.Pcm;
			format.Channels = 1;
			format.BitsPerSample = 16;
			format.SamplesPerSecond = CwRxDoc.Instance().SampleRate;
			format.BlockAlign = (short)(format.Channels * format.BitsPerSample / 8);
			format.AverageBytesPerSecond = format.BlockAlign * format.SamplesPerSecond;
			// En del er en tiendedel sekund i hele samples, og bufferet er alle delene.
			notifySize = format.AverageBytesPerSecond / numberOfNotifications;
			notifySize -= notifySize % format.BlockAlign;
			bufferSize = notifySize * numberOfNotifications;
		}

		#region Egenskaber
		public int BufferSize
		{
			get
			{
				return bufferSize;
			}
		}

		public int NumberOfNotifications
		{
			get
			{
				return numberOfNotifications;
			}
		}

		public AutoResetEvent NotificationEvent
		{
			get
			{
				return notificationEvent;
			}
			set
			{
				notificationEvent = value;
			}
		}

		public CaptureBuffer LydkortBuffer
		{
			get
			{
				return lydkortBuffer;
			}
		}
		#endregion

		/// <summary>
		/// Samples fra den del der sidst blev fyldt.
		/// </summary>
		public short [] CapturedData()
		{
			return capturedData;
		}

		public bool IsCapturing()
		{
			return lydkortBuffer.Capturing;
		}

		/// <summary>
		/// Capture-bufferet oprettes ved første Start, så programmet kan starte uden lydkort.
		/// </summary>
		public void Start()
		{
			if (lydkortBuffer == null)
				OpretCaptureBuffer();
			if (optager)
				return;
			kontekst = SynchronizationContext.Current;
			optager = true;
			lydkortBuffer.Start(true);
			notifyTråd = new Thread(new ThreadStart(VentPåNotifikationer));
			notifyTråd.IsBackground = true;
			notifyTråd.Start();
		}

		/// <summary>
		/// Venter på notifikationstråden, så ingen ny buffer meldes efter Stop.
		/// </summary>
		public void Stop()
		{
			if (lydkortBuffer == null)
				return;
			optager = false;
			if (notifyTråd != null)
			{
				notifyTråd.Join();
				notifyTråd = null;
			}
			lydkortBuffer.Stop();
		}

		private void OpretCaptureBuffer()
		{
			capture = new Capture();
			CaptureBufferDescription beskrivelse = new CaptureBufferDescription();
			beskrivelse.BufferBytes = bufferSize;
			beskrivelse.Format = format;
			lydkortBuffer = new CaptureBuffer(beskrivelse, capture);
			notificationEvent = new AutoResetEvent(false);
			BufferPositionNotify [] positioner = new BufferPositionNotify[numberOfNotifications];
			for (int i = 0; i < numberOfNotifications; i++)
			{
				// Signaleres når den sidste byte i del i er skrevet.
				positioner[i].Offset = notifySize * (i + 1) - 1;
				positioner[i].EventNotifyHandle = notificationEvent.SafeWaitHandle.DangerousGetHandle();
			}
			Notify notify = new Notify(lydkortBuffer);
			notify.SetNotificationPositions(positioner, numberOfNotifications);
		}

		private void VentPåNotifikationer()
		{
			AutoResetEvent hændelse = notificationEvent;
			while (optager)
			{
				// Ventetiden er kort, så Stop ikke venter længe på tråden.
				hændelse.WaitOne(100, false);
				if (optager)
					LæsFyldteDele();
			}
		}

		/// <summary>
		/// Læser hver hel del mellem den næste del og læsepositionen, også når flere notifikationer
		/// er faldet sammen til én.
		/// </summary>
		private void LæsFyldteDele()
		{
			int capturePosition, readPosition;
			lydkortBuffer.GetCurrentPosition(out capturePosition, out readPosition);
			int klar = readPosition - næsteOffset;
			if (klar < 0)
				klar += bufferSize;
			while (klar >= notifySize)
			{
				short [] data = (short [])lydkortBuffer.Read(næsteOffset, typeof(short), LockFlag.None, notifySize / format.BlockAlign);
				næsteOffset = (næsteOffset + notifySize) % bufferSize;
				klar -= notifySize;
				if (kontekst != null)
					kontekst.Post(new SendOrPostCallback(MeldNyBuffer), data);
				else
					MeldNyBuffer(data);
			}
		}

		private void MeldNyBuffer(object data)
		{
			capturedData = (short [])data;
			if (NyBuffer != null)
				NyBuffer(EventArgs.Empty);
		}
	}
}
