using System.Configuration;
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
            Helpers.Setting("any_locus_name", "true");
        }
    }
}
