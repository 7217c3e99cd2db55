using System;

namespace LicenseManager
{
    /// <summary>
    /// Represents a license using a filename on a specific filesystem and one or more license object values.
    /// </summary>
    internal class LicenseRecord
    {
        // private member field external to object members.
        private string filename;
        /// <summary>
        /// Stays null when the file does not exist or Licensing fails to load it.
        /// </summary>
        private Licensing licenseInfo;

        /// <summary>
        /// Accesses the filename of this license record.
        /// </summary>
        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }

        /// <summary>
        /// Accesses the license's objects (members) with embedded or externally set values (or both).
        /// </summary>
        public Licensing LicenseInfo
        {
            get { return licenseInfo; }
        }

        /// <summary>
        /// Initializes this instance of the license record.
        /// </summary>
        /// <param name="filename">Filename of the license to instantiate this instance</param>
        public LicenseRecord( string filename )
        {
            // The filename is kept even when loading fails, so the record still identifies its
            // file.
            Filename = filename;
            // Any load error is swallowed; callers detect failure only through a null LicenseInfo.
            try
            {
                if( System.IO.File.Exists( filename ) )
                {
                    licenseInfo = new Licensing( filename );
                }
            }
            catch( Exception )
            {
            }
        }
    }

    /// <summary>
    /// Finds license files and converts them to a collection of license files.
    /// </summary>
    internal class LicenseFinder
    {
        private string[] filesFound;

        public LicenseFinder( string SearchDirectory, string FilenamePattern )
        {
            // Only the top folder is searched; subfolders are not included.
            if( System.IO.Directory.Exists( SearchDirectory ) )
            {
                // Returns full paths matching the pattern, ready to pass to LicensesCollection.
                filesFound = System.IO.Directory.GetFiles( SearchDirectory, FilenamePattern );
            }
            else
                throw new System.IO.FileNotFoundException( SearchDirectory );
        }

        /// <summary>
        /// Never null after successful construction; may be an empty array.
        /// </summary>
        public string[] FilesFound { get { return filesFound; } }
    }
}
