using System;

namespace LicenseManager
{
    /// <summary>
    /// Contains license objects.
    /// </summary>
    internal class LicensesCollection : System.Collections.DictionaryBase
    {
        /// <summary>
        /// Initializes this instance of the object and optionally adds created license objects to the list.
        /// </summary>
        /// <param name="LicenseFilenames">A list of full filepaths containing valid license files.</param>
        public LicensesCollection( params string[] LicenseFilenames )
        {
            // The params array may be empty or null; both leave the collection empty.
            AddRange( LicenseFilenames );
        }

        /// <summary>
        /// Adds a license to the list.
        /// </summary>
        /// <param name="LicenseFilename">Full filepath to a valid license file.</param>
        public void Add( string LicenseFilename )
        {
            // Null and empty paths are skipped silently. The key is the path exactly as passed, so
            // two spellings of the same file become two entries.
            if( LicenseFilename != null && !LicenseFilename.Equals( string.Empty ) )
            {
                // The record is built even when the file is missing or unreadable; it then has a
                // null LicenseInfo and is skipped by every lookup below.
                LicenseRecord record = new LicenseRecord( LicenseFilename );
                // Adding the same path twice replaces the earlier record instead of throwing, so
                // reloading a file refreshes it.
                if( Dictionary.Contains( LicenseFilename ) )
                {
                    Dictionary[LicenseFilename] = record;
                }
                else
                {
                    Dictionary.Add(LicenseFilename, record);
                }
            }

        }

        /// <summary>
        /// Adds all licenses contained in the parameter list and adds them to the internal collection.
        /// </summary>
        /// <param name="LicenseFiles">A list of full filepaths to license files.</param>
        public void AddRange( params string[] LicenseFiles ) 
        {
            if( LicenseFiles != null && LicenseFiles.Length > 0 )
            {
                foreach( string filename in LicenseFiles )
                    Add( filename );
            }
        }
        /// <summary>
        /// Gets the license referenced by the name of the file containing it.
        /// </summary>
        public LicenseRecord this[ string Filename ]
        {
            // Returns null for an unknown filename instead of throwing as the underlying Hashtable
            // indexer would not.
            get
            {
                if( Dictionary.Contains( Filename ) )
                    return Dictionary[ Filename ] as LicenseRecord;	
				else
					return null;
            }
            // Unlike Add, this can store a null record or one whose key differs from its Filename.
            set
            {
                Dictionary[ Filename ] = value;
            }
        }

        /// <summary>
        /// Gets the first license in the collection that has the parameter as its product name.
        /// </summary>
        /// <param name="ProductName">A string containing the license's product name.</param>
        /// <returns>Null if no licenses exist with a matching product name, otherwise a license.</returns>
        public LicenseRecord GetLicenseByProduct( string ProductName ) 
        {
            LicenseRecord record = null; // the license if found, null if not.
            
            // Hashtable order is unspecified, so with duplicate product names "first" is not
            // predictable between runs.
            System.Collections.IDictionaryEnumerator licEnum = Dictionary.GetEnumerator();
            while( licEnum.MoveNext() )
            {
                if( licEnum.Value != null && licEnum.Value is LicenseRecord )
                {
                    LicenseRecord current = licEnum.Value as LicenseRecord;
                    // Comparison is ordinal and case-sensitive; a license whose ProductName is
                    // null throws here.
                    if( current != null && current.LicenseInfo != null && current.LicenseInfo.ProductName.Equals( ProductName ) )
                    {
                        record = current;
                        break;
                    }
                }
            }
            // Clearing the enumerator has no effect on the result.
            licEnum = null;
            return record;
        }

        /// <summary>
        /// Gets the first license in the collection that has the paramter assigned as a part number.
        /// </summary>
        /// <param name="PartNumber">The part number to match on.</param>
        /// <returns>The license with a matching part number, null if none found.</returns>
        public LicenseRecord GetLicenseByPartNumber( string PartNumber )
        {
            // Empty is rejected too, with the same exception type as null.
            if( PartNumber == null || PartNumber.Equals( string.Empty ) )
                throw new ArgumentNullException( "PartNumber" );

            LicenseRecord record = null;

            // This enumerates the collection itself rather than the Dictionary, but yields the
            // same entries.
            System.Collections.IDictionaryEnumerator enumer = GetEnumerator();
            while( enumer.MoveNext() )
            {
                if( enumer.Value != null && enumer.Value is LicenseRecord )
                {
                    LicenseRecord current;
                    current = enumer.Value as LicenseRecord;
                    // Exact, case-sensitive match; a loaded license with a null PartNumber throws
                    // here.
                    if( current != null && (current.LicenseInfo != null) && current.LicenseInfo.PartNumber.Equals( PartNumber ) )
                    {
                        record = current;
                        break;
                    }
                }
            }
            return record;
        }

        /// <summary>
        /// Returns an array of subsidiaries to the parameter license.
        /// </summary>
        /// <param name="ParentLicense">The parent license record to get the subsidiaries for.</param>
        /// <returns>An array of licenses subsidiary to the parameter license.</returns>
        public LicenseRecord[] GetLicenseBreakouts( LicenseRecord ParentLicense )
        {
            // The result is never null; a null parent or one without breakouts gives an empty
            // array.
            System.Collections.ArrayList records = new System.Collections.ArrayList();
            if( ParentLicense != null && ParentLicense.LicenseInfo != null )
            {
                string[] breakouts = ParentLicense.LicenseInfo.BreakoutPartNumbers;
                if( breakouts != null && breakouts.Length > 0 )
                {
                    foreach( string s in breakouts )
                    {
                        // An empty breakout entry makes GetLicenseByPartNumber throw
                        // ArgumentNullException; unmatched part numbers are simply left out, so
                        // the result can be shorter than the breakout list. Duplicate part numbers
                        // yield the same record twice.
                        LicenseRecord record = GetLicenseByPartNumber( s );
                        if( record != null )
                        {
                            records.Add( record );
                        }
                    }
                }
            }
            return records.ToArray( typeof( LicenseRecord ) ) as LicenseRecord[];
        }

        /// <summary>
        /// Gets an array of product names for all product records in this collection.
        /// </summary>
        /// <param name="VisibleOnly">If true, only considers license records that are flagged as visible in their respective openconfig info.</param>
        /// <returns>An array, possibly null, of string product names.</returns>
        public string[] ProductNames( bool VisibleOnly )
        {
            // The returned array is never null despite the doc comment; with no loaded licenses it
            // is empty.
            System.Collections.ArrayList names = new System.Collections.ArrayList();
            System.Collections.IDictionaryEnumerator enumlic = Dictionary.GetEnumerator();
            while( enumlic.MoveNext() )
            {
                // Current is the boxed DictionaryEntry, so the null check always passes; the type
                // test on Value does the filtering.
                if( enumlic.Current != null && enumlic.Value is LicenseRecord )
                {
                    LicenseRecord record = enumlic.Value as LicenseRecord;
                    if( record != null && record.LicenseInfo != null )
                    {
                        if( VisibleOnly == true )
                        {
                            if( record.LicenseInfo.Visible == true )
                                names.Add( record.LicenseInfo.ProductName );
                        }
                        else
                        {
                            // Product names are not deduplicated, and may include nulls.
                            names.Add( record.LicenseInfo.ProductName );
                        }
                    }
                }
            }
            return names.ToArray( typeof( string ) ) as string[];
        }
    }
}
