/*
 * Stores the program's settings as a custom section named "CustomSection" in the executable's own
 * configuration file, and reads or writes each setting by its key name. CustomSection declares
 * every setting with its key and default, and gives Port a range. ConfigurationClass opens the
 * configuration afresh on every call, so each read sees the last saved write.
 * GetCustomSectionString falls back to the declared defaults when the section is absent.
 * SetCustomSectionString and CreateConfigurationFile register the section first when it is missing
 * and then save the file in full. Configuration errors are shown in a message box instead of being
 * thrown to the caller.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

namespace ts_sectioner
{
    /// <summary>
    /// Each property stores its value in the base class indexer under the same key as its
    /// ConfigurationProperty attribute, so the attribute name, the indexer key and the switch cases
    /// in ConfigurationClass must all be spelled the same.
    /// </summary>
    public class CustomSection : ConfigurationSection
    {
        [ConfigurationProperty("directory_name", DefaultValue = "user",
        IsRequired = true, IsKey = true)]
        public string Directory_Name
        {
            get
            {
                return (string)this["directory_name"];
            }
            set
            {
                this["directory_name"] = value;
            }
        }

        [ConfigurationProperty("backup_directory_name", DefaultValue = "user",
        IsRequired = true, IsKey = true)]
        public string Backup_Directory_Name
        {
            get
            {
                return (string)this["backup_directory_name"];
            }
            set
            {
                this["backup_directory_name"] = value;
            }
        }

        [ConfigurationProperty("area_name", DefaultValue = "Q",
        IsRequired = true)]
        public string Area_Name
        {
            get
            {
                return (string)this["area_name"];
            }
            set
            {
                this["area_name"] = value;
            }
        }

        [ConfigurationProperty("filter_defaults_file", DefaultValue = "user",
        IsRequired = true, IsKey = true)]
        public string Filter_Defaults_File
        {
            get
            {
                return (string)this["filter_defaults_file"];
            }
            set
            {
                this["filter_defaults_file"] = value;
            }
        }

        /// <summary>
        /// Kept as a string because callers test it with Equals("true"), which is case-sensitive,
        /// so "True" or "yes" behave as false.
        /// </summary>
        [ConfigurationProperty("string_points", DefaultValue = "true",
        IsRequired = false, IsKey = true)]
        public string String_Points
        {
            get
            {
                return (string)this["string_points"];
            }
            set
            {
                this["string_points"] = value;
            }
        }

        [ConfigurationProperty("any_locus_name", DefaultValue = "true",
        IsRequired = false, IsKey = true)]
        public string Any_Locus_Name
        {
            get
            {
                return (string)this["any_locus_name"];
            }
            set
            {
                this["any_locus_name"] = value;
            }
        }

        /// <summary>
        /// The validator rejects values below 0 or above 8080 when the value is set or loaded; the
        /// default sits at the top of that range.
        /// </summary>
        [ConfigurationProperty("port", DefaultValue = 8080,
        IsRequired = false)]
        [IntegerValidator(MinValue = 0, MaxValue = 8080, ExcludeRange = false)]
        public int Port
        {
            get
            {
                return (int)this["port"];
            }
            set
            {
                this["port"] = value;
            }
        }

    }

    public class ConfigurationClass
    {
        public static void CreateConfigurationFile()
        {
            try
            {
                CustomSection settings = new CustomSection();

                // Get the current configuration file.
                System.Configuration.Configuration configuration =
                    ConfigurationManager.OpenExeConfiguration(
                    ConfigurationUserLevel.None);

                // Create the section entry  
                // in the <configSections> and the 
                // related target section in <configuration>.
                if (configuration.Sections["CustomSection"] == null)
                {
                    configuration.Sections.Add("CustomSection", settings);
                }

                // The key suffix is the number of app settings loaded at start, so two existing
                // entries give "NewKey2"; the value is the current local date and time as text.
                int appcount = ConfigurationManager.AppSettings.Count;
                string key = "NewKey" + appcount.ToString();
                string value = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString();

                configuration.AppSettings.Settings.Add(key, value);
                // ForceSave together with ConfigurationSaveMode.Full writes the section and all of
                // its properties, defaults included, even when nothing differs from the defaults.
                settings.SectionInformation.ForceSave = true;
                configuration.Save(ConfigurationSaveMode.Full);
            }
            catch (ConfigurationErrorsException err)
            {
                MessageBox.Show("CreateConfigurationFile:" + err.Message);
            }
        }

        /// <summary>
        /// Maps a setting's key name to its property. Any name not in the switch, "port" among
        /// them, yields an empty string, and so does a ConfigurationErrorsException once its
        /// message has been shown. Callers compare the result with Equals, which is safe against
        /// the empty string.
        /// </summary>
        public static string GetCustomSectionString(string value_name)
        {
            string result = "";
            

            try
            {
                // Get the configuration file.
                System.Configuration.Configuration configfile =
                    ConfigurationManager.OpenExeConfiguration(
                    ConfigurationUserLevel.None);

                // a config file without the section yet gives the defaults
                CustomSection settings =
                    configfile.GetSection("CustomSection") as CustomSection ?? new CustomSection();


                switch (value_name)
                {
                    case "directory_name":
                        result = settings.Directory_Name;
                        break;
                    case "area_name":
                        result = settings.Area_Name;
                        break;
                    case "backup_directory_name":
                        result = settings.Backup_Directory_Name;
                        break;
                    case "filter_defaults_file":
                        result = settings.Filter_Defaults_File;
                        break;
                    case "string_points":
                        result = settings.String_Points;
                        break;
                    case "any_locus_name":
                        result = settings.Any_Locus_Name;
                        break;
                    default:
                        result = "";
                        break;
                }
            }
            catch (ConfigurationErrorsException err)
            {
                MessageBox.Show("Using GetSection(string): " + err.Message);
            }
            return result;
        }

        /// <summary>
        /// Writes one setting by key name and saves the whole file. An unknown name changes
        /// nothing, yet the file is still saved with every property in full.
        /// </summary>
        public static void SetCustomSectionString(string value_name, string new_value)
        {
            try
            {
                System.Configuration.Configuration configfile =
                    ConfigurationManager.OpenExeConfiguration(
                        ConfigurationUserLevel.None);

                CustomSection settings =
                    configfile.GetSection("CustomSection")
                    as CustomSection;
                // When the file has no section yet, a new one holding the defaults is registered
                // so that the assignment below is saved with it.
                if (settings == null)
                {
                    settings = new CustomSection();
                    configfile.Sections.Add("CustomSection", settings);
                }

                switch (value_name)
                {
                    case "directory_name":
                        settings.Directory_Name = new_value;
                        break;
                    case "area_name":
                        settings.Area_Name = new_value;
                        break;
                    case "backup_directory_name":
                        settings.Backup_Directory_Name = new_value;
                        break;
                    case "filter_defaults_file":
                        settings.Filter_Defaults_File = new_value;
                        break;
                    case "string_points":
                        settings.String_Points = new_value;
                        break;
                    case "any_locus_name":
                        settings.Any_Locus_Name = new_value;
                        break;

                }
                // Forcing the save keeps a freshly added section that still holds only defaults
                // from being left out of the file.
                settings.SectionInformation.ForceSave = true;
                configfile.Save(ConfigurationSaveMode.Full);
            }

            catch (ConfigurationErrorsException err)
            {
                MessageBox.Show("Using GetSection(string): " + err.Message);
            }
             

        }


    }
}
