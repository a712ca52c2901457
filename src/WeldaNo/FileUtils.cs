using System.IO;
using System;
using UnityEngine;

namespace WeldaNo {
	public class FileUtils {

		string defaultPath = Application.persistentDataPath;
		bool debug = true; 

		/// <summary>
		/// Grava uma string em um arquivo
		/// </summary>
		/// <param name="path">Path.</param>
		/// <param name="fileName">File name.</param>
		/// <param name="strData">String data.</param>
		public bool SaveToFile(string path, string fileName, string strData)
		{
            string fullPath = System.IO.Path.Combine(path, fileName);

			FileStream fstream;

			if (File.Exists (fullPath)) {
				fstream = File.Open (fullPath, FileMode.Open);				
			} else {
				fstream = File.Open (fullPath, FileMode.Create);
			}

			try {	
				BinaryWriter bwriter = new BinaryWriter (fstream);
				bwriter.Write (strData);
				bwriter.Close ();

				return true;
			}
			catch(Exception ex){
				CustomLogger.Error (ex.ToString());
                return false;
			}
		}

        /// <summary>
        /// Grava uma string em um arquivo
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="strData">String data.</param>
        public bool SaveToFile(string fileName, string strData)        
        {
            return SaveToFile(defaultPath, fileName, strData);
        }

        /// <summary>
        /// Saves the encrypted to file.
        /// </summary>
        /// <returns><c>true</c>, if encrypted to file was saved, <c>false</c> otherwise.</returns>
        /// <param name="filename">Filename.</param>
        /// <param name="strData">String data.</param>
        /// <param name="passPhrase">Pass phrase.</param>
		public bool SaveEncryptedToFile(string filename, string strData, string passPhrase){
			string str = EncryptString.StringCipher.Encrypt (strData, passPhrase);
			return SaveToFile (filename, str);
		}

        /// <summary>
        /// Loads an Encrypted String from file and decrypt it
        /// </summary>
        /// <returns>The Decrypted string from file</returns>
        /// <param name="fileName">File name.</param>
        /// <param name="passPhrase">Pass phrase.</param>
		public string LoadFromFileEncrypted(string fileName, string passPhrase){
			string str = null;
			string fullPath = System.IO.Path.Combine (defaultPath, fileName);

			FileStream fstream;
            
            if (File.Exists (fullPath)) 
			{
				fstream = File.Open (fullPath, FileMode.Open);				
			} 
			else 
			{ 
				Log("File Dont exist.");
				return null;
			}

			try {	
				BinaryReader breader = new BinaryReader (fstream);
				str = breader.ReadString ();
				breader.Close ();

				str = EncryptString.StringCipher.Decrypt (str, passPhrase);
			}
			catch(Exception ex){
				CustomLogger.Error ("LoadFromFileEncrypted: " + ex.ToString());
				return null;
			}

			return str;
		}

        /// <summary>
        /// Loads the string from file.
        /// </summary>
        /// <returns>The from file.</returns>
        /// <param name="fileName">File name.</param>
		public string LoadFromFile(string fileName){
			string str = null;
			string fullPath = System.IO.Path.Combine (defaultPath, fileName);

			FileStream fstream;

			if (File.Exists (fullPath)) 
			{
				fstream = File.Open (fullPath, FileMode.Open);				
			} 
			else 
			{ 
				Log("File Dont exist.");
				return null;
			}

			try {	
				BinaryReader breader = new BinaryReader (fstream);
				str = breader.ReadString ();
				breader.Close ();
			}
			catch(Exception ex){
				CustomLogger.Error ("LoadFromFile: " + ex.ToString());
				return null;
			}

			return str;
		}

		void Log(string msg){
			if (debug) {
				CustomLogger.Log (msg);
			}
		}
	}
}
