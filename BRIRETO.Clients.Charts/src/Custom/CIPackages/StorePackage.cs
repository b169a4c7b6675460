/*
 * Writes a Package by binary-serializing it into memory and handing the buffer to the encryptor.
 * The output can be a caller's stream or a file, which is created or overwritten after its
 * directory is ensured.
 */
using BRIRETO.Clients.Charts.IO;
using System.IO;

namespace BRIRETO.Clients.Charts.Custom.CIPackages
{
	public class StorePackage : IStorePackage
	{
		public void Store(Package package, string filePath)
		{
			DirectoryFuncs.EnsureFileDirectoryExists(filePath);

			using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
				Store(package, fs);
		}

		public void Store(Package package, Stream output)
		{
			using (var outputMemoryStream = new MemoryStream())
			{
				var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				bf.Serialize(outputMemoryStream, package);

				Custom.Utils.Encryptor.Encrypt(output, outputMemoryStream.GetBuffer());
			}
		}
	}
}
