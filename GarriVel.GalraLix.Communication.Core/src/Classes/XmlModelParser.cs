/*
 * Maps model codes to model names and back using the embedded Models.xml resource of the executing
 * assembly. Each lookup opens the resource, reads it forward-only until a match is found, and then
 * stops. Names are taken from the first name element that follows a matching code element. Read or
 * parse exceptions are swallowed, so a failed lookup looks the same as a missing entry.
 */
namespace GarriVel.GalraLix.Communication.Core.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Xml;
    using GarriVel.CommandCenter.Tools;
    using GarriVel.GalraLix.Communication;

    public class XmlModelParser : ModelParser
    {
        public string ModelsPath { get; set; }

        public string ModelNameFor(string modelCode)
        {
            // Null, empty, or unmatched codes all resolve to Models.Unsupported rather than an
            // empty string.
            if (string.IsNullOrEmpty(modelCode)) return Models.Unsupported;

            var res = ReadModel(modelCode);

            if (res != "")
            {
                return res;
            }

            return Models.Unsupported;
        }

        private string ReadModel(string modelCode)
        {
            string modelName = string.Empty;

            var executingAssembly = Assembly.GetExecutingAssembly();
            // Resource name is the root namespace plus assembly name plus file, e.g.
            // "GarriVel.Foo.Models.xml" for an assembly named Foo.
            var fileLocation = string.Format("GarriVel.{0}.{1}", executingAssembly.GetName().Name, "Models.xml");
            var input = executingAssembly.GetManifestResourceStream(fileLocation);

            // A missing resource is treated as "not found", and ModelNameFor turns that into
            // Unsupported.
            if (input == null)
            {
                return "";
            }

            try
            {

                using (var reader = new XmlTextReader(input))
                {
                    // With no resolver, external entities or DTDs referenced by the XML are not
                    // fetched.
                    reader.XmlResolver = null;

                    // The scan stops as soon as a non-empty name has been captured. If the
                    // matching name element is empty, the scan keeps going.
                    while (reader.Read() && modelName == string.Empty)
                    {
                        if (reader.Name.ToLower() != "code")
                        {
                            continue;
                        }

                        // Code comparison is case-insensitive: "AB12" in the file matches a
                        // request for "ab12".
                        if (reader.ReadElementString().ToLower() != modelCode.ToLower())
                        {
                            continue;
                        }

                        // After a matching code, the first element named "name" further on
                        // supplies the result, even if it belongs to a later entry.
                        while (reader.Read() && modelName == string.Empty)
                        {
                            if (reader.Name.ToLower() == "name")
                            {
                                modelName = reader.ReadElementString();
                            }
                        }
                    }
                }

                input.Close();
            }
            catch
            {
                // ignored
            }

            return modelName;
        }

        public string ModelCodeFor(string modelName)
        {
            // Only the empty string returns early here.
            if (modelName == string.Empty) return string.Empty;

            var search = new Dictionary<string, string>();

            var executingAssembly = Assembly.GetExecutingAssembly();
            var fileLocation = string.Format("GarriVel.{0}.{1}", executingAssembly.GetName().Name, "Models.xml");
            var input = executingAssembly.GetManifestResourceStream(fileLocation);

            if (input == null)
            {
                return "";
            }

            var code = string.Empty;
            var sModelName = string.Empty;

            try
            {

                using (var reader = new XmlTextReader(input))
                {
                    reader.XmlResolver = null;

                    while (reader.Read() && sModelName == string.Empty)
                    {
                        if (reader.Name.ToLower() != "code")
                        {
                            continue;
                        }

                        // Every code seen is remembered, so when a later name matches, the code
                        // just before it is returned. For example, code "ab12" followed by name
                        // "X" makes ModelCodeFor("X") return "ab12".
                        code = reader.ReadElementString();

                        var nameFound = false;

                        while (reader.Read() && nameFound == false)
                        {
                            nameFound = reader.Name.ToLower() == "name";
                            // Name comparison here is exact and case-sensitive, unlike the code
                            // comparison in ReadModel.
                            if (reader.ReadElementString() == modelName)
                            {
                                sModelName = modelName;
                            }
                        }
                    }
                }

                input.Close();
            }
            catch
            {
                // ignored
            }

            // If no name matched, the last code read is discarded and empty is returned.
            return sModelName == string.Empty ? string.Empty : code;
        }
    }
}
