using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ts_sectioner.Tests
{
    /// <summary>
    /// Tests share one config file and Application.OpenForms, which is why parallel runs are
    /// disabled for the assembly.
    /// </summary>
    internal static class Helpers
    {
        static Helpers()
        {
            // as Program.Main does: the CustomSection must exist before anything reads it
            ConfigurationClass.CreateConfigurationFile();
        }

        public static void Setting(string name, string value)
        {
            ConfigurationClass.SetCustomSectionString(name, value);
        }

        public static string WriteFile(string name, string content)
        {
            // A fresh folder per call lets tests reuse a file name, which also sets the locus,
            // without clashing.
            string folder = Path.Combine(Path.GetTempPath(), "ts_sectioner_tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        // Runs the program's code while a WinForms timer answers each window that it opens, in order
        // (message boxes included): a window is closed after its answer unless the answer closed it.
        // Returns the type names of the windows seen.
        public static List<string> Answering(Action action, params Action<Form>[] answers)
        {
            var seen = new List<string>();
            var answered = new HashSet<Form>();
            DateTime started = DateTime.Now;
            // A WinForms timer ticks on the UI thread only while a message loop runs, as it does
            // inside ShowDialog and MessageBox.Show. That lets the answers come while the code
            // under test waits.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                List<Form> open = Application.OpenForms.Cast<Form>().ToList();
                if (DateTime.Now - started > TimeSpan.FromSeconds(30))
                {
                    open.ForEach(f => f.Close());    // never wait on a person
                    return;
                }
                // The newest window is last in OpenForms. The set answers each form once, even
                // when it comes back on top after a nested dialog closes.
                if (open.Count == 0 || !answered.Add(open[open.Count - 1])) return;
                Form form = open[open.Count - 1];
                seen.Add(form.GetType().Name);
                // Windows beyond the given answers are only closed.
                Action<Form> answer = seen.Count <= answers.Length ? answers[seen.Count - 1] : null;
                // Posted so the tick handler returns before the answer runs, since an answer may
                // itself open a modal window.
                form.BeginInvoke(new Action(() =>
                {
                    answer?.Invoke(form);
                    // Closing a modal form that has no result ends its ShowDialog with Cancel.
                    if (!form.IsDisposed && form.DialogResult == DialogResult.None) form.Close();
                }));
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return seen;
        }

        public static T Get<T>(Form form, string name) where T : Control
        {
            // The string indexer searches direct children only, so a control inside a panel or
            // group box is not found.
            return (T)form.Controls[name];
        }

        public static void Click(Form form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }

        // DXF records: from one group code 0 to the next, the first value of each group code
        public static List<Dictionary<int, string>> DxfRecords(string path)
        {
            string[] lines = File.ReadAllLines(path);
            var records = new List<Dictionary<int, string>>();
            // Assumes group code and value on alternating lines, with a group code 0 first, since
            // Last() needs a record to exist.
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                int code = int.Parse(lines[i].Trim());
                if (code == 0) records.Add(new Dictionary<int, string>());
                // A group code that repeats within a record keeps its first value.
                if (!records.Last().ContainsKey(code)) records.Last()[code] = lines[i + 1];
            }
            return records;
        }
    }
}
