using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using PCClass;

namespace Tests
{
    public class FileTests
    {
        const string SaveTitle = "Сохранение каталога продуктов", OpenTitle = "Открытие каталога продуктов";

        public static string Temp(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "pc-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        static int[] Counts(DataSet d)
        {
            return new[] { "agents", "quantities", "units", "partorder", "stdproperties", "productsets", "propertysets", "productpropvalues" }
                .Select(t => d.Tables[t].Rows.Count).ToArray();
        }

        /// <summary>The sample catalogue, saved by the program as XML through Сохранить как...</summary>
        static string SavedSample(UserControl2 w)
        {
            string file = Temp("cat.xml");
            Sample.Fill(w);
            Ui.ChooseFile(SaveTitle, file);
            Ui.Click(w, "Файл", "Сохранить как...");
            return file;
        }

        /// <summary>The public .catalog format: 3 + 16 + 16 header bytes, then the XML deflated twice.</summary>
        static string Catalog(string xml)
        {
            string file = Path.ChangeExtension(xml, ".catalog");
            using (var fs = File.Create(file))
            {
                fs.Write(new byte[35], 0, 35);
                using (var z = new DeflateStream(fs, CompressionMode.Compress))
                using (var z2 = new DeflateStream(z, CompressionMode.Compress))
                    z2.Write(File.ReadAllBytes(xml), 0, (int)new FileInfo(xml).Length);
            }
            return file;
        }

        [Fact]
        public void SaveAsXmlThenOpenRestoresTheCatalogue()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                string file = SavedSample(w);
                int[] saved = Counts(w.data);
                Assert.Equal("cat.xml - ProductCatalog", w.Text);
                Assert.False(w.modified);

                Ui.Click(w, "Файл", "Создать");
                Assert.Equal(0, w.data.Tables["productsets"].Rows.Count);
                Ui.Press("Открытие файла", "No");
                Ui.ChooseFile(OpenTitle, file);
                Ui.Click(w, "Файл", "Открыть...");
                Assert.Equal("cat.xml - ProductCatalog", w.Text);
                Assert.Equal(saved, Counts(w.data));
                Assert.Equal(4, Ui.Find<DataGridView>(w, "mainGrid").Rows.Count); // two masses of "Табурет" give two rows
            });
        }

        [Fact]
        public void OpenCatalogAndBadFiles()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                string catalog = Catalog(SavedSample(w));
                string text = Path.ChangeExtension(catalog, ".txt");
                File.WriteAllText(text, "не каталог");
                Ui.Click(w, "Файл", "Создать");

                bool errorShown = false;
                Ui.WhenOpen(OpenTitle, dialog =>
                {
                    Ui.ChooseFile(OpenTitle, catalog);
                    Ui.WhenOpen("ProductCatalog", box => { errorShown = true; box.Controls.OfType<Button>().Single().PerformClick(); });
                    Ui.ChooseFile(OpenTitle, text);
                });
                Ui.Press("Открытие файла", "No");
                Ui.Click(w, "Файл", "Открыть...");
                Assert.True(errorShown);
                Assert.Equal("cat.catalog - ProductCatalog", w.Text);
                Assert.Equal(3, w.data.Tables["productsets"].Rows.Count);
            });
        }

        [Fact]
        public void SaveXcatalogAsksBeforeOverwriting()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                Sample.Fill(w);
                string file = Temp("cat.xcatalog");
                Assert.True(w.MainMenuStrip.Items.OfType<ToolStripMenuItem>().First().DropDownItems[2].Enabled);
                Ui.ChooseFile(SaveTitle, file);
                Ui.Click(w, "Файл", "Сохранить");
                Assert.Equal("cat.xcatalog - ProductCatalog", w.Text);
                Application.RaiseIdle(EventArgs.Empty);
                Assert.False(w.MainMenuStrip.Items.OfType<ToolStripMenuItem>().First().DropDownItems[2].Enabled);

                byte[] bytes = File.ReadAllBytes(file);
                Assert.Equal(new byte[] { (byte)'P', (byte)'C', 0 }, bytes.Take(3));
                var read = new DataSet();
                using (var z = new DeflateStream(new MemoryStream(bytes, 35, bytes.Length - 35), CompressionMode.Decompress))
                    read.ReadXml(z);
                Assert.Equal(new[] { "Стол", "Стул", "Табурет" }, read.Tables["productsets"].Rows.Cast<DataRow>().Select(r => r["denomination"]));

                long length = bytes.Length;
                w.modified = true;
                Ui.WhenOpen(SaveTitle, dialog =>
                {
                    Ui.Press("Сохранение файла", "Cancel");
                    Ui.WhenOpen(SaveTitle, again => again.Controls.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick());
                    Ui.ChooseFile(SaveTitle, file);
                });
                Ui.Click(w, "Файл", "Сохранить как...");
                Assert.True(w.modified);
                Assert.Equal(bytes, File.ReadAllBytes(file));
            });
        }
    }
}
