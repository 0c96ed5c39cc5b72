/*
 * Copies sample projects and storage files embedded in the LorlaTo assembly onto disk.
 * ExtractStorage writes a fixed list of XML and PNG files for a section into a directory.
 * TryExtractSampleProject maps a hash code such as "*0" to one embedded sample, writes it under a
 * random name in the temp folder, and returns a SampleProjectRef whose Dispose deletes that file.
 * The AppearanceType overloads map Survey to the Survey section and Planning to Predictive first.
 * Both paths go through ExtractResource, which logs and returns false on I/O failure, while null
 * or undefined arguments throw.
 */
using BaseFramework.Diagnostics;
using BaseFramework.Core.Exceptions;
using LorlaTo.Base.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Resources;

namespace LorlaTo.Resources.Projects {
    public static class AppSampleProjects {
        #region Classes

        /// <summary>
        /// Owns one temporary extracted file: disposing deletes it, so keep the reference alive
        /// while the file is in use and dispose it afterwards.
        /// </summary>
        public sealed class SampleProjectRef : IDisposable {
            #region Properties

            public string FilePath {
                get {
                    return m_FilePath;
                }
            }

            #endregion

            #region Constructors

            /// <summary>
            /// Only stores the path; whether the file exists is checked later, in Dispose.
            /// </summary>
            public SampleProjectRef(string filepath) {
                //Check parameters
                if (filepath == null) {
                    throw new ParameterException(nameof(filepath), filepath, null);
                }

                //Constructor
                m_IsDisposed = false;
                m_FilePath = filepath;
            }
            #endregion

            #region Methods

            #region IDisposable

            /// <summary>
            /// Calls after a successful delete return at once. If the file is already gone, it
            /// returns without setting the flag, so a later call simply checks the file again.
            /// </summary>
            public void Dispose() {
                //Check state
                if (m_IsDisposed) {
                    return;                                                                                                                                                                                                                                                                                             //Already disposed
                }

                if (!File.Exists(m_FilePath)) {
                    return;                                                                                                                                                                                                                                                                                             //Already deleted or an error occurred while dispose
                }

                //Dispose
                try {
                    // The flag is set before Delete, so a failed delete is swallowed and a later
                    // call does not retry it.
                    m_IsDisposed = true;
                    File.Delete(m_FilePath);
                } catch (Exception) { }
            }

            #endregion

            #region Object

            public override string ToString() {
                return nameof(SampleProjectRef) + ": FilePath = " + m_FilePath;
            }

            #endregion

            #endregion

            #region Fields

            private bool m_IsDisposed;
            private readonly string m_FilePath;

            #endregion
            #endregion
        }
        #region Enumerations

        /// <summary>
        /// Picks which embedded folder, Survey/ or Predictive/, the extract methods read from.
        /// </summary>
        public enum SectionType {
            Survey,
            Predictive
        }

        #endregion

        #region Fields

        /// <summary>
        /// Prefix of a hash code that names a sample by index, e.g. "*1" is index 1.
        /// </summary>
        public const string HASHCODE_SYMBOL = "*";

        #endregion

        #region Methods

        /// <summary>
        /// The resource path is relative to Resources/Projects in the assembly. The whole stream is
        /// read into memory and written to filepath, replacing any existing file. Any failure is
        /// logged as a warning and returns false; with a null debug, logging is skipped.
        /// </summary>
        private static bool ExtractResource(string resource, string filepath, IDebug debug = null) {
            //Check parameters
            if (resource == null) {
                throw new ParameterException(nameof(resource), resource, null);
            }
            if (filepath == null) {
                throw new ParameterException(nameof(filepath), filepath, null);
            }

            //Extract resource
            try {
                StreamResourceInfo resourceStream = Application.GetResourceStream(new Uri("pack://application:,,,/LorlaTo;component/Resources/Projects/" + resource, UriKind.Absolute));
                using (BinaryReader reader = new BinaryReader(resourceStream.Stream)) {
                    byte[] bytes = reader.ReadBytes((int)resourceStream.Stream.Length);
                    debug?.Log(ImportanceType.Debug, string.Format("Extract resource \"{0}\". Total bytes: {1}", resource, bytes.Length));
                    File.WriteAllBytes(filepath, bytes);
                }
                return true;
            } catch (Exception e) {
                debug?.Log(ImportanceType.Warning, e, "An error occurred while extracting resource \"" + resource + "\".");
                return false;
            }
        }

        /// <summary>
        /// Creates dirpath if needed, then extracts every file listed for the section, dropping the
        /// folder part of each name: "Survey/ZonePreviewImage_1_1.png" is written as
        /// dirpath\ZonePreviewImage_1_1.png. Returns true only if every file succeeded.
        /// </summary>
        public static bool ExtractStorage(SectionType section, string dirpath, IDebug debug = null) {
            //Check parameters
            if (!Enum.IsDefined(typeof(SectionType), section)) {
                throw new ParameterException(nameof(section), section, null);
            }
            if (dirpath == null) {
                throw new ParameterException(nameof(dirpath), dirpath, null);
            }

            //Extract storage
            try {
                bool result = true;
                debug?.Log(ImportanceType.Debug, string.Format("Attempt to extract storage for section \"{0}\" to directory: {1}", section, dirpath));

                Directory.CreateDirectory(dirpath);
                string[] resources = null;
                switch (section) {
                    case SectionType.Survey:
                        resources = new string[] {
                            "Survey/Storage.xml",
                            "Survey/ZonePreviewImage_1_1.png",
                            "Survey/ZonePreviewImage_1_2.png",
                            "Survey/ZonePreviewImage_2_1.png",
                            "Survey/ZonePreviewImage_2_2.png",
                            "Survey/ZonePreviewImage_2_3.png"
                        };
                        break;
                    case SectionType.Predictive:
                        resources = new string[]
                        {
                            "Predictive/Storage.xml",
                            "Predictive/ZonePreviewImage_1_1.png"

                        };
                        break;
                }

                if (resources != null) {
                    foreach (string resource in resources) {
                        // The non-short-circuit &= still calls ExtractResource for the remaining
                        // files after one fails, so as many files as possible are written.
                        result &= ExtractResource(resource, Path.Combine(dirpath, resource.Substring(resource.LastIndexOf('/') + 1)), debug); //If there are slashes, take last item, otherwise - whole string
                    }
                }
                return result;
            } catch (Exception e) {
                debug?.Log(ImportanceType.Warning, e, "An error occurred while extracting storage.");
                return false;
            }
        }

        /// <summary>
        /// The hash code must be "*" followed by text int.TryParse accepts. For example, "*1" in
        /// Survey gives index 1 and the Residence sample. Input such as "abc", "*", "*x", or an
        /// index with no sample like "*2" leaves reference null and returns false without logging.
        /// </summary>
        public static bool TryExtractSampleProject(SectionType section, string hashcode, out SampleProjectRef reference, IDebug debug = null) {
            //Check parameters
            if (!Enum.IsDefined(typeof(SectionType), section)) {
                throw new ParameterException(nameof(section), section, null);
            }
            if (hashcode == null) {
                throw new ParameterException(nameof(hashcode), hashcode, null);
            }

            //Try extract sample project
            reference = null;
            // TryParse uses default integer rules, so "*+1" or "*01" also yield index 1.
            if (HASHCODE_SYMBOL.Length < hashcode.Length && hashcode.StartsWith(HASHCODE_SYMBOL) && int.TryParse(hashcode.Substring(HASHCODE_SYMBOL.Length), out int index)) {
                debug?.Log(ImportanceType.Debug, string.Format("Attempt to extract sample project for section \"{0}\" with hashcode: {1}", section, hashcode));

                string resource = null;
                switch (section) {
                    case SectionType.Survey:
                        switch (index) {
                            case 0: resource = "Survey/Sample - Detached Home.netspu"; break;
                            case 1: resource = "Survey/Sample - Residence.netspu"; break;
                        }
                        break;
                    case SectionType.Predictive:
                        switch (index) {
                            case 0: resource = "Predictive/Sample - Office Space.netspp"; break;
                        }
                        break;
                }

                if (resource != null) {
                    // The name is a 32-digit hex GUID plus the resource's extension, taken from
                    // its last dot (e.g. ".netspu"), so each call writes a fresh file.
                    string fullpath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + resource.Substring(resource.LastIndexOf('.')));
                    debug?.Log(ImportanceType.Debug, "Resource: \"" + resource + "\", FilePath: \"" + fullpath + "\"");
                    reference = ExtractResource(resource, fullpath, debug) ? new SampleProjectRef(fullpath) : null;
                }
            }
            return reference != null;
        }

        /// <summary>
        /// The samples' section for the program's appearance: Survey, or Predictive for Planning.
        /// </summary>
        private static SectionType GetSection(AppearanceType appearance) {
            switch (appearance) {
                case AppearanceType.Survey: return SectionType.Survey;
                case AppearanceType.Planning: return SectionType.Predictive;
                default: throw new ParameterException(nameof(appearance), appearance, null);
            }
        }

        /// <summary>
        /// Goes through GetSection, so an appearance other than Survey or Planning throws before
        /// the hash code is looked at.
        /// </summary>
        public static bool TryExtractSampleProject(AppearanceType appearance, string hashcode, out SampleProjectRef reference, IDebug debug = null) {
            return TryExtractSampleProject(GetSection(appearance), hashcode, out reference, debug);
        }

        /// <summary>
        /// The hash codes of the appearance's samples, the ones TryExtractSampleProject knows:
        /// "*0" and "*1" for Survey, "*0" for Planning.
        /// </summary>
        public static IEnumerable<string> GetSampleProjectHashCodes(AppearanceType appearance) {
            // These counts must match the index cases in TryExtractSampleProject: two Survey
            // samples and one Predictive sample.
            int count = GetSection(appearance) == SectionType.Survey ? 2 : 1;
            return Enumerable.Range(0, count).Select(index => HASHCODE_SYMBOL + index);
        }

        /// <summary>
        /// Tells whether a card's file path is one of the appearance's sample hash codes.
        /// </summary>
        public static bool IsSampleProjectHashCode(AppearanceType appearance, string filepath) {
            // Matching is exact ordinal string equality, so "*01" is not reported as a sample even
            // though TryExtractSampleProject would accept it.
            return GetSampleProjectHashCodes(appearance).Contains(filepath);
        }
        #endregion
    }
}
