using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.InteropServices;

namespace MK3SLINK
{
	///<Summary>
	///		This class is used as a wrapper for reading and writing Cows to and from disk.
	///</Summary>
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class CowSerializer
	{
		private Exception LoadSaveFail=null;
		private Cow Cows=null;

		public CowSerializer(){}

		public Exception GetException()
		{
			return LoadSaveFail;
		}

		public Cow GetCows()
		{
			return Cows;
		}

		public bool LoadCowSerialization(string FileName)
		{	
			FileStream fs=null;
			try
			{
				//Open the file and read values from it.
				fs = new FileStream(FileName,FileMode.Open);
				BinaryFormatter bf=new BinaryFormatter();
				bf.Binder=new HerdBinder();
				Cows=(Cow)bf.Deserialize(fs);
			}
			catch(Exception e)
			{
				LoadSaveFail=e;
				return false;
			}
			finally
			{
				if(fs!=null)
					fs.Close();
			}
			return true;
		}

		public bool SaveCowSerialization(string FileName, Cow CowData)
		{
			FileStream fsOut=null;
			try
			{
				//Open file for writing
				fsOut = new FileStream(FileName,FileMode.Create);
				//Convert structured data to a binary format.
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(fsOut, CowData);
			}
			catch(Exception e)
			{
				LoadSaveFail=e;
				return false;
			}
			finally
			{
				//Close the file.
				if(fsOut!=null)
					fsOut.Close();
			}
			return true;
		}

		///<Summary>
		///		Lets a herd file name only the types a herd is made of: this library's own and the
		///		ArrayList its lists are kept in. Any other type stops the load.
		///</Summary>
		private class HerdBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = typeName == typeof(ArrayList).FullName ? typeof(ArrayList) : typeof(Cow).Assembly.GetType(typeName);
				if(type==null)
					throw new SerializationException("The herd file holds a type that is not part of a herd: " + typeName);
				return type;
			}
		}
	}
}
