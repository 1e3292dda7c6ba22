using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace MorseRx
{
	[Serializable]
	public class CwRxTekst
	{
		/// <summary>
		/// The file lives next to the executable, so the program needs write access to its own
		/// folder for Serialize to succeed.
		/// </summary>
		private string sFilnavn = Application.StartupPath + @"\CwOversættelser.dat";

		private Hashtable	cwRxTekst = new Hashtable();							// Hashtabel med alle tekster og oversættelser
		private static CwRxTekst instance = null;								// Singleton instans

		/// <summary>
		/// Hindrer instantiering fra andre klasser udenfor singleton
		/// </summary>
		private CwRxTekst()
		{
			// Only an instance whose file was read saves at its end, so a file that can't be read
			// is left as it is.
			GC.SuppressFinalize(this);
			Deserialize();
			GC.ReRegisterForFinalize(this);
		}

		/// <summary>
		/// Automatisk serialisering ved destruktion
		/// </summary>
		~CwRxTekst()
		{
			// Saving runs from the finalizer, which may never run or may run at process exit; call
			// Serialize explicitly to be sure changes are kept.
			Serialize();
		}

		/// <summary>
		/// Instantierings-metode for singleton
		/// </summary>
		public static CwRxTekst Instance()
		{
			// Not thread-safe; two threads arriving together could each build an instance and each
			// read the file.
			if(instance == null)
			{
				instance = new CwRxTekst();
			}
			return instance;
		}

		/// <summary>
		/// Serialiserer klassens instanser til en fil som kan hentes igen med Deserialize
		/// </summary>
		public void Serialize()
		{
			//Opret filstrøm
			FileStream fs = new FileStream(sFilnavn, FileMode.Create);
			BinaryFormatter formatter = new BinaryFormatter();

			try
			{
				//Serialiser
				formatter.Serialize(fs, this.cwRxTekst);
			}
			catch(SerializationException ex)
			{
				MessageBox.Show("Kunne ikke oprette filen " + sFilnavn + " fordi: " + ex.Message, "CW oversættelser", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// The file has already been truncated by FileMode.Create, so a failed write leaves
				// it empty.
				throw;
			}
			finally
			{
				fs.Close();
			}
		}

		/// <summary>
		/// Deserialiserer klassens instanser fra en fil
		/// </summary>
		public void Deserialize()
		{
			if(File.Exists(sFilnavn) == false)
			{
				MessageBox.Show("Filen " + sFilnavn + " findes ikke. Opret tekster ved hjælp af dialogen Oversættelser", "Cw oversættelser", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}


			//Opret filstrøm
			FileStream fs = new FileStream(sFilnavn, FileMode.Open);

			try
			{
				//Deserialiser
				BinaryFormatter formatter = new BinaryFormatter();
				// Restricts deserialization to Hashtable and string, so a file holding any other
				// type fails with SerializationException instead of constructing it.
				formatter.Binder = new TekstBinder();
				this.cwRxTekst = (Hashtable) formatter.Deserialize(fs);

			}
			catch(SerializationException ex)
			{
				MessageBox.Show("Kunne ikke læse filen " + sFilnavn + " fordi: " + ex.Message, "CW oversættelser", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// Rethrowing here propagates out of the private constructor, so Instance() fails
				// and leaves instance null.
				throw;
			}
			finally
			{
				fs.Close();
			}
		}

		/// <summary>
		/// Oversætter en tekststreng til CW
		/// </summary>
		public string Oversæt(string ord)
		{
			string	txt = "";

			// Lookup uses the upper-cased word, so entries added through Add must already be upper
			// case to be found.
			if(cwRxTekst.ContainsKey(ord.ToUpper()) == true)
			{
				txt = cwRxTekst[ord.ToUpper()].ToString();
			}
			return txt;
		}

		/// <summary>
		/// Tilføjer elementer til hashtabellen
		/// </summary>
		public void Add(string ord, string oversættelse)
		{
			cwRxTekst.Add(ord, oversættelse);
		}
		
		/// <summary>
		/// Henter hashtabellens indhold
		/// </summary>
		public Hashtable GetHashtable()
		{
			// Returns a shallow copy; edits to it do not affect the stored table until passed to
			// SetHashtable.
			return (Hashtable) cwRxTekst.Clone();
		}

		/// <summary>
		/// Sætter hashtabellens indhold
		/// </summary>
		public bool SetHashtable(Hashtable tekster)
		{
			// Stores the caller's table itself, so later changes the caller makes to it show up
			// here.
			cwRxTekst = tekster;
			return true;
		}

		/// <summary>
		/// Tillader kun hashtabel og tekster ved deserialisering
		/// </summary>
		private sealed class TekstBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				if(typeName == typeof(Hashtable).FullName)
				{
					return typeof(Hashtable);
				}
				if(typeName == typeof(string).FullName)
				{
					return typeof(string);
				}
				throw new SerializationException("Typen " + typeName + " er ikke tilladt");
			}
		}

	}
}
