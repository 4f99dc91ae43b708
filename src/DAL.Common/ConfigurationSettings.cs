/*
 * Stores string settings as add elements under an XML path in a file beside the program. Each
 * value is TripleDES-encrypted with a key derived from CryptoKey and then Base64-encoded. Every
 * read and every write reloads the file, and every write saves it at once. AppSettings and
 * UserAppSettings are separate Settings instances over the same file, each with its own XmlRoot.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace DAL.Common
{
	/// <summary>
	/// Einstellungen in der XML-Datei ConfigFileName neben dem Programm; die Werte werden mit CryptoKey verschlüsselt.
	/// </summary>
	public class ConfigurationSettings
	{
		public static string ConfigFileName = "GALLELIN.config";
		public static string CryptoKey = "";
		public static readonly Settings AppSettings = new Settings();
		public static readonly Settings UserAppSettings = new Settings();

		/// <summary>
		/// Die Einträge &lt;add key="..." value="..."/&gt; unter dem Knoten XmlRoot
		/// </summary>
		public class Settings
		{
			public string XmlRoot = "configuration/appSettings";

			/// <summary>
			/// Each path segment is encoded as an XML name so it can serve as an XPath step;
			/// configuration/appSettings stays two plain steps.
			/// </summary>
			private string[] Nodes()
			{
				string[] names = this.XmlRoot.Split('/');
				for(int i = 0; i < names.Length; i++) names[i] = XmlConvert.EncodeLocalName(names[i]);
				return names;
			}

			public string this[string Key]
			{
				get
				{
					// A missing file or entry gives null, and so does a value that fails to
					// decrypt.
					XmlElement add = (XmlElement)Load().SelectSingleNode(string.Join("/", this.Nodes()) + "/add[@key='" + Key + "']");
					return add == null ? null : Decrypt(add.GetAttribute("value"));
				}
				set
				{
					XmlDocument doc = Load();
					XmlNode node = doc;
					// Creates any missing element along XmlRoot, so the first write also builds
					// the file's structure.
					foreach(string name in this.Nodes())
					{
						XmlNode child = node.SelectSingleNode(name);
						if(child == null) child = node.AppendChild(doc.CreateElement(name));
						node = child;
					}
					XmlElement add = (XmlElement)node.SelectSingleNode("add[@key='" + Key + "']");
					if(add == null)
					{
						add = doc.CreateElement("add");
						add.SetAttribute("key", Key);
						node.AppendChild(add);
					}
					// null is stored as an encrypted empty string, so reading it back gives an
					// empty string, not null.
					add.SetAttribute("value", Encrypt(value ?? ""));
					doc.Save(FilePath);
				}
			}
		}

		private static string FilePath
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigFileName); }
		}

		private static XmlDocument Load()
		{
			XmlDocument doc = new XmlDocument();
			if(File.Exists(FilePath)) doc.Load(FilePath);
			return doc;
		}

		private static SymmetricAlgorithm Algorithm()
		{
			// The 32-byte SHA-256 hash supplies both parts: bytes 0 to 23 form the 24-byte key and
			// bytes 24 to 31 the 8-byte IV. The same CryptoKey therefore always gives the same key
			// and IV.
			TripleDES des = TripleDES.Create();
			byte[] hash = new SHA256Managed().ComputeHash(Encoding.UTF8.GetBytes(CryptoKey));
			byte[] key = new byte[24];
			byte[] iv = new byte[8];
			Array.Copy(hash, key, 24);
			Array.Copy(hash, 24, iv, 0, 8);
			des.Key = key;
			des.IV = iv;
			return des;
		}

		private static string Encrypt(string Text)
		{
			byte[] data = Encoding.UTF8.GetBytes(Text);
			return Convert.ToBase64String(Algorithm().CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
		}

		private static string Decrypt(string Text)
		{
			// Bad Base64, a different key or broken padding all end here as null.
			try
			{
				byte[] data = Convert.FromBase64String(Text);
				return Encoding.UTF8.GetString(Algorithm().CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
			}
			catch(Exception)
			{
				return null;
			}
		}
	}
}
