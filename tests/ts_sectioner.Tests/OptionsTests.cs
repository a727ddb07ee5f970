/*
 * Checks that options changed in OptionsForm are written to the CustomSection of the executable's
 * configuration file and read back by a new form. It then checks that reading and writing still
 * work after that section is removed from the file. Helpers.Answering drives the modal dialog: its
 * one answer clicks the button and clears the check box, and the dialog is closed afterwards.
 * any_locus_name is set back to "true" at the end because every test shares this configuration
 * file.
 */
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace ts_sectioner.Tests
{
    public class OptionsTests
    {
        [Fact]
        public void OptionsChangedInTheFormAreSavedInTheConfigFileAndShownAgain()
        {
            Helpers.Setting("directory_name", "user");
            Helpers.Setting("any_locus_name", "true");

            Helpers.Answering(() => new OptionsForm().ShowDialog(), form =>
            {
                Helpers.Click(form, "no_working_directory_Button");
                Helpers.Get<CheckBox>(form, "AcceptAnyLocusName").Checked = false;
            });

            string file = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
            XElement saved = XDocument.Load(file).Root.Element("CustomSection");
            Assert.Equal("none", saved.Attribute("directory_name").Value);
            Assert.Equal("false", saved.Attribute("any_locus_name").Value);

            var shownAgain = new OptionsForm();
            Assert.Equal("none", Helpers.Get<Label>(shownAgain, "working_directory_label").Text);
            Assert.False(Helpers.Get<CheckBox>(shownAgain, "AcceptAnyLocusName").Checked);

            // with no CustomSection in the file yet, the defaults are read and a setting is saved
            XDocument fresh = XDocument.Load(file);
            // Removes the CustomSection element and every element whose name attribute is
            // CustomSection, so no trace of the section stays in the file.
            fresh.Descendants().Where(e => e.Name == "CustomSection" || (string)e.Attribute("name") == "CustomSection").Remove();
            fresh.Save(file);
            // directory_name was last saved as "none", so getting "user" back shows the default is
            // read once the section is gone.
            Assert.Equal("user", ConfigurationClass.GetCustomSectionString("directory_name"));
            Helpers.Setting("directory_name", "none");
            Assert.Equal("none", XDocument.Load(file).Root.Element("CustomSection").Attribute("directory_name").Value);
            Helpers.Setting("any_locus_name", "true");
        }
    }
}
