using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using BRIRETO.Domain.Common.HashTools;

namespace BRIRETO.Api.Impl.Utils.Hash
{
    internal static class CalculateCertificate
    {
        public static Certificate Calculate()
        {
            return Calculate(Process.GetCurrentProcess());
        }

        public static Certificate Calculate(Process process)
        {
            return new Certificate(Path.GetFileNameWithoutExtension(process.MainModule.ModuleName),
                process.MainModule.FileVersionInfo.FileVersion, CalculateAppModulesHash(process));
        }

        private static string CalculateAppModulesHash(Process process)
        {
            try
            {
                process.Refresh();
                var files = new List<ProcessModule>(process.Modules.Count);
                var path = Path.GetDirectoryName(process.MainModule.FileName);
                foreach (ProcessModule module in process.Modules)
                {
                    if (!Path.GetDirectoryName(module.FileName).StartsWith(path))
                        continue;
                    if (module.FileName.Equals(process.MainModule.FileName) == false)
                    {
                        try
                        {
                            if (IsClrImage(module.FileName))
                            {
                                var name = AssemblyName.GetAssemblyName(module.FileName);
                                var sb = new System.Text.StringBuilder(16);
                                var key = name.GetPublicKeyToken();
                                foreach (var b in key)
                                {
                                    sb.AppendFormat("{0:x}", b);
                                }
                                if (sb.ToString().Equals(TORLAFENKeyToken))
                                {
                                    continue;
                                }
                            }
                        }
                        catch
                        {
                            //do nothing
                        }
                    }
                    files.Add(module);
                }
                return HashHelper<System.Security.Cryptography.MD5CryptoServiceProvider>.ComputeFilesHash(
                    files.ToArray());
            }
            catch
            {
                return "<unknown>";
            }
        }


        const string TORLAFENKeyToken = "b6b45f27e2749b17";

        /// <summary>
        /// Checks if an image is a CLR image (whether it is a .NET DLL or .NET EXE as opposed to a Win32 one).
        /// </summary>
        /// <param name="fileName">Relative or absolute file name of the image to check.</param>
        /// <returns>True if it's a CLR one, false if it isn't.</returns>
        private static bool IsClrImage(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Check PE signature
                byte[] peSig = new byte[300];

                // read DOS header. 
                // The byte at offset 3CH in the DOS header contains the file offset of the  PE file (NT header) 
                // You need to 'use' this value to set the file position to the start of the PE signature.
                stream.Read(peSig, 0, 128);

                //
                // We can't proceed if this is not the case (the file could be a resource-only one (applications 
                // created using some tool kits produce this kind of files)
                //
                if (peSig[0] != 'M' || peSig[1] != 'Z')
                    return false;


                // seek to the start of the NT header information
                Int32 seek = BitConverter.ToInt32(peSig, 60);
                stream.Seek(seek, SeekOrigin.Begin);
                stream.Read(peSig, 0, 24);

                //
                // Verify that we really have a PE here
                //
                if (peSig[0] != 'P' || peSig[1] != 'E')
                    return false;


                //
                // Now read the optional header, which holds the data directories.
                //
                stream.Read(peSig, 0, 224);


                if (peSig[0] != 11 || peSig[1] != 0x01)
                    return false;

                //
                // Determine if the meta-data directory entry has a non-zero RVA 
                //
                return BitConverter.ToInt32(peSig, 208) != 0;
            }
        }
    }
}
