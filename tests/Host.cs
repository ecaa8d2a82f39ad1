using System.Linq;
using System.Windows.Forms;
using Obtanix.SettingsConversion;
using SettingsConverter;
using Xunit;

// LogWriter, GeneralStorage and the mappers are static and every run writes one conversionlog.txt.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Does the host's part: creates the plug-in, reads Specification, asks CanConvertFrom and
    /// runs Convert, closing the message box that ends it.
    /// </summary>
    class Host
    {
        public SettingsAccess Access = new SettingsAccess();
        public UserMessages Messages = new UserMessages();
        public int BoxesClosed;
        SampleISettingsConversionLibrary2 library;

        /// <summary>Runs on the same plug-in instance each time, as the host does for each sid tag.</summary>
        public Host Run(string source)
        {
            library = library ?? new SampleISettingsConversionLibrary2();
            Assert.Equal("SettingsConverter", library.Specification);
            Assert.True(library.CanConvertFrom(source));

            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                {
                    form.Close();
                    BoxesClosed++;
                }
            };
            timer.Start();
            library.Convert(source, Access, Messages);
            timer.Dispose();
            return this;
        }

        /// <summary>A target setting as invariant text, or null when it was not written.</summary>
        public string Target(string path)
        {
            object value;
            return Access.Target.TryGetValue(path, out value) ? System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : null;
        }
    }
}
