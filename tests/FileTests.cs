/*
 * Exercises the catalogue program's file handling end to end: saving and opening XML and
 * compressed catalogues, the exports, import, the prompts about unsaved changes, and starting the
 * program with a file argument. Each test works through Ui.Run against the main window. Each
 * dialog's answer is arranged through Ui.ChooseFile, Ui.Press or Ui.WhenOpen before the menu click
 * that raises the dialog. SavedSample and Catalog build the input files that later steps reopen,
 * and Counts compares whole catalogues by the row counts of eight tables. The process test
 * launches a second copy under mono and watches the X display with xwininfo and xdotool.
 */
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

        /// <summary>
        /// Each call creates a fresh directory named with a new GUID in N form, 32 hex digits
        /// without dashes, so tests can reuse names like cat.xml without clashing. Nothing here
        /// deletes the directory.
        /// </summary>
        public static string Temp(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "pc-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// The order of the eight names fixes the array positions, so Assert.Equal on two results
        /// compares table by table. A missing table name makes d.Tables[t] null and the Rows access
        /// throws.
        /// </summary>
        static int[] Counts(DataSet d)
        {
            return new[] { "agents", "quantities", "units", "partorder", "stdproperties", "productsets", "propertysets", "productpropvalues" }
                .Select(t => d.Tables[t].Rows.Count).ToArray();
        }

        /// <summary>The sample catalogue, saved by the program as XML through Сохранить как...</summary>
        static string SavedSample(MainForm w)
        {
            // The file choice is arranged before the menu click, because the test stays inside
            // that click while the save dialog is up.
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
                // The header is left as zero bytes; OpenCatalogAndBadFiles expects such a file to
                // open.
                fs.Write(new byte[35], 0, 35);
                // Bytes written to z2 are deflated, and z deflates that output again before it
                // reaches fs. Disposing z2 closes z and then fs, so every stream is flushed before
                // the path is returned.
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
                // A successful save puts the file name in the title and clears modified.
                Assert.Equal("cat.xml - ProductCatalog", w.Text);
                Assert.False(w.modified);

                Ui.Click(w, "Файл", "Создать");
                Assert.Equal(0, w.data.Tables["productsets"].Rows.Count);
                Ui.Press("Открытие файла", "No");
                Ui.ChooseFile(OpenTitle, file);
                Ui.Click(w, "Файл", "Открыть...");
                Assert.Equal("cat.xml - ProductCatalog", w.Text);
                // Equal arrays mean all eight tables came back with the same number of rows as
                // before Создать.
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
                // The handlers nest in the order the windows appear. The open dialog first gets
                // the text file, then the program's error box comes up while that dialog is still
                // open.
                Ui.WhenOpen(OpenTitle, dialog =>
                {
                    Ui.WhenOpen("ProductCatalog", box =>
                    {
                        errorShown = true;
                        // Single() also checks that the error box has exactly one button; with
                        // none or several it throws.
                        box.Controls.OfType<Button>().Single().PerformClick();
                        Ui.ChooseFile(OpenTitle, catalog); // then, in the dialog left open, the catalogue
                    });
                    Ui.ChooseFile(OpenTitle, text);
                });
                Ui.Press("Открытие файла", "No");
                Ui.Click(w, "Файл", "Открыть...");
                // errorShown shows that the text file was refused before the catalogue was loaded.
                Assert.True(errorShown);
                Assert.Equal("cat.catalog - ProductCatalog", w.Text);
                // Three rows are the sample's three products, read back through the double deflate
                // that Catalog wrote.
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
                // The item is picked by position only, as the third entry of the first menu. It is
                // enabled while the sample data is unsaved.
                Assert.True(w.MainMenuStrip.Items.OfType<ToolStripMenuItem>().First().DropDownItems[2].Enabled);
                Ui.ChooseFile(SaveTitle, file);
                Ui.Click(w, "Файл", "Сохранить");
                Assert.Equal("cat.xcatalog - ProductCatalog", w.Text);
                // RaiseIdle runs the Application.Idle handlers by hand, because the test thread's
                // loop never goes idle. The assertion after it expects the item to be disabled
                // only once idle handling has run.
                Application.RaiseIdle(EventArgs.Empty);
                Assert.False(w.MainMenuStrip.Items.OfType<ToolStripMenuItem>().First().DropDownItems[2].Enabled);

                byte[] bytes = File.ReadAllBytes(file);
                // The program's .xcatalog starts with P, C and a zero byte. It is read below with
                // a single inflate after the 35 header bytes, unlike the double deflate that
                // Catalog writes.
                Assert.Equal(new byte[] { (byte)'P', (byte)'C', 0 }, bytes.Take(3));
                var read = new DataSet();
                // The MemoryStream starts at offset 35 of the same array, so the header is skipped
                // without a copy.
                using (var z = new DeflateStream(new MemoryStream(bytes, 35, bytes.Length - 35), CompressionMode.Decompress))
                    read.ReadXml(z);
                Assert.Equal(new[] { "Стол", "Стул", "Табурет" }, read.Tables["productsets"].Rows.Cast<DataRow>().Select(r => r["denomination"]));

                // The length of the full sample file is kept so the later save of an empty
                // catalogue can be shown to be shorter.
                long length = bytes.Length;
                // modified is set by hand so the cancelled save can be seen to leave it true.
                w.modified = true;
                Ui.Press("Save", "OK"); // Mono's own overwrite prompt, then the program's
                // Cancelling the program's overwrite question and then the save dialog must leave
                // the file byte for byte as it was.
                Ui.WhenOpen("Сохранение файла", box => { Ui.Press(box, "Cancel"); Ui.Press(SaveTitle, "Cancel"); });
                Ui.ChooseFile(SaveTitle, file);
                Ui.Click(w, "Файл", "Сохранить как...");
                Assert.True(w.modified);
                Assert.Equal(bytes, File.ReadAllBytes(file));

                // After No drops the sample without saving, confirming both overwrite prompts
                // writes the empty catalogue over the same file.
                Ui.Press("Создание нового файла", "No");
                Ui.Click(w, "Файл", "Создать");
                Ui.Press("Save", "OK");
                Ui.Press("Сохранение файла", "OK");
                Ui.ChooseFile(SaveTitle, file);
                Ui.Click(w, "Файл", "Сохранить как...");
                Assert.True(new FileInfo(file).Length < length); // no tail of the longer file
            });
        }
    
        /// <summary>The window titles on this X display, read with xwininfo.</summary>
        static string Windows()
        {
            // xwininfo -root -tree prints each window under the root with its title in double
            // quotes, which is why callers search for quoted titles. The output is read to the end
            // before the process is disposed.
            using (var p = Process.Start(new ProcessStartInfo("xwininfo", "-root -tree") { RedirectStandardOutput = true, UseShellExecute = false }))
                return p.StandardOutput.ReadToEnd();
        }

        static Process Start(string argument)
        {
            // Both the assembly path and the argument are quoted so that spaces in temporary paths
            // survive.
            return Process.Start(new ProcessStartInfo("mono", "\"" + typeof(MainForm).Assembly.Location + "\" \"" + argument + "\"") { UseShellExecute = false });
        }

        public static bool Within(int seconds, Func<bool> condition)
        {
            // The loop polls four times a second, so 30 seconds gives 120 checks, plus the time
            // each check takes. The sleep runs in the increment, after a failed check, and a true
            // result returns at once.
            for (int i = 0; i < seconds * 4; i++, Thread.Sleep(250))
                if (condition()) return true;
            return false;
        }

        [Fact]
        public void StartWithACatalogueArgument()
        {
            string catalog = null;
            // Ui.Run only prepares the file here; the program under test is then started as its
            // own process.
            Ui.Run(() => catalog = Catalog(SavedSample(Ui.MainWindow())));
            using (Process program = Start(catalog))
            {
                Assert.True(Within(30, () => Windows().Contains("\"cat.catalog - ProductCatalog\"")));
                // The program was started only to show its title, so the test kills it once the
                // title has been seen.
                program.Kill();
            }
            string text = Path.ChangeExtension(catalog, ".txt");
            File.WriteAllText(text, "не каталог");
            using (Process program = Start(text))
            {
                // The quotes match only a window titled exactly ProductCatalog, not the main
                // window's longer title. Return dismisses that box, and the process must then exit
                // within ten seconds.
                Assert.True(Within(30, () => Windows().Contains("\"ProductCatalog\"")));
                using (Process key = Process.Start("xdotool", "key Return")) key.WaitForExit();
                Assert.True(program.WaitForExit(10000));
            }
        }

        [Fact]
        public void NewAsksToSaveChanges()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                Sample.Fill(w);
                var properties = Ui.Find<DataGridView>(w, "propertyGrid");
                var result = Ui.Find<DataGridView>(w, "mainGrid");
                // The two ticks make the catalogue count as changed, so Создать asks first. Cancel
                // keeps all three products, and No discards them.
                Tick(properties, 1, "visic");
                Tick(result, 0, "export");
                Ui.Click(properties, 0, "visic"); // pending in the cell till the grid is left
                Ui.Press("Создание нового файла", "Cancel");
                Ui.Click(w, "Файл", "Создать");
                Assert.Equal(3, w.data.Tables["productsets"].Rows.Count);
                Ui.Press("Создание нового файла", "No");
                Ui.Click(w, "Файл", "Создать");
                Assert.Equal(0, w.data.Tables["productsets"].Rows.Count);
                // The new catalogue comes with 17 property rows, and Наименование is the first of
                // them.
                Assert.Equal(17, properties.Rows.Count);
                Assert.Equal("Наименование", properties.Rows[0].Cells["denomination"].Value);
                Assert.Equal("без имени - ProductCatalog", w.Text);

                // the ticks of the replaced catalogue are gone
                Assert.Equal(new[] { "Эксп.", "№" }, result.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                // An export run right after Создать writes no productsets table, which shows that
                // the export ticks went away with the replaced catalogue.
                string products = Temp("products.xml");
                Ui.ChooseFile(SaveTitle, products);
                Ui.Click(w, "Файл", "Экспортировать выбранные продукты...");
                var read = new DataSet();
                read.ReadXml(products);
                Assert.Null(read.Tables["productsets"]);
            });
        }

        [Fact]
        public void ExitAsksToSaveChanges()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                // Cancel on the closing prompt keeps the window open; No then lets w.Close dispose
                // it without saving.
                Ui.Press("Закрытие программы", "Cancel");
                Ui.Click(w, "Файл", "Выход");
                Assert.True(w.Visible);
                Ui.Press("Закрытие программы", "No");
                w.Close();
                Assert.True(w.IsDisposed);
            });
        }

        static void Tick(DataGridView grid, int row, string column)
        {
            // The value is set directly rather than through a click, so no edit stays pending in
            // the grid.
            grid.Rows[row].Cells[column].Value = true;
        }

        [Fact]
        public void ExportsWriteTheTickedProductsAndVisibleProperties()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                Sample.Fill(w);
                var properties = Ui.Find<DataGridView>(w, "propertyGrid");
                var result = Ui.Find<DataGridView>(w, "mainGrid");
                // The added classification property copies the subtype of the sample's Kind
                // property, so both point to the same tree. The Rows.Add arguments follow the
                // stdproperties column order, and the new id is read from the returned row.
                int sameTree = (int)w.data.Tables["stdproperties"].Rows.Add(null, Guid.NewGuid(), "Подкатегория", (int)PropertyType.Classification,
                    w.data.Tables["stdproperties"].Select("id=" + Sample.Kind)[0]["subtype"], null, "тест")["id"];
                // Each id is mapped to its grid row by the id cell, because the grid's row order
                // need not follow the ids.
                foreach (int id in new[] { Sample.Name, Sample.Mass, Sample.Maker, Sample.Kind, sameTree })
                    Tick(properties, properties.Rows.Cast<DataGridViewRow>().Single(r => (int)r.Cells["id"].Value == id).Index, "visic");
                Tick(result, 0, "export");
                Tick(result, 1, "export");
                Assert.True((bool)result.Rows[1].Cells["export"].Value);

                string products = Temp("products.xml"), definitions = Temp("properties.xml");
                Ui.ChooseFile(SaveTitle, products);
                Ui.Click(w, "Файл", "Экспортировать выбранные продукты...");
                Ui.ChooseFile(SaveTitle, definitions);
                Ui.Click(w, "Файл", "Экспортировать видимые свойства...");

                var read = new DataSet();
                read.ReadXml(products);
                Assert.Equal(new[] { "Стол", "Стул" }, read.Tables["productsets"].Rows.Cast<DataRow>().Select(r => r["denomination"]));
                Assert.Equal(8, read.Tables["propertysets"].Rows.Count);
                Assert.Equal(8, read.Tables["productpropvalues"].Rows.Count);
                // Only what the two exported products use goes out: one agent, the two categories,
                // one unit and one quantity.
                Assert.Equal("Мебельщик", read.Tables["agents"].Rows.Cast<DataRow>().Single()["denomination"]);
                Assert.Equal(new[] { "Мебель", "Стулья" }, read.Tables["partorder"].Rows.Cast<DataRow>().Select(r => r["denomination"]));
                Assert.Equal("килограмм", read.Tables["units"].Rows.Cast<DataRow>().Single()["denomination"]);
                Assert.Single(read.Tables["quantities"].Rows.Cast<DataRow>());

                read = new DataSet();
                read.ReadXml(definitions);
                Assert.Equal(new[] { "Наименование", "Масса нетто", "Производитель", "Категория", "Подкатегория" }, read.Tables["stdproperties"].Rows.Cast<DataRow>().Select(r => r["denomination"]));
                Assert.Null(read.Tables["productsets"]);
                Assert.Equal(2, read.Tables["partorder"].Rows.Count); // the tree of both, once

                // Once every property is hidden, the product export carries no propertysets table
                // at all.
                foreach (DataGridViewRow r in properties.Rows) r.Cells["visic"].Value = false;
                string alone = Temp("alone.xml");
                Ui.ChooseFile(SaveTitle, alone);
                Ui.Click(w, "Файл", "Экспортировать выбранные продукты...");
                read = new DataSet();
                read.ReadXml(alone);
                Assert.Equal(new[] { "Стол", "Стул" }, read.Tables["productsets"].Rows.Cast<DataRow>().Select(r => r["denomination"])); // no property shown: the products alone
                Assert.Null(read.Tables["propertysets"]);
                Assert.True(w.modified); // an export is no save
            });
        }

        [Fact]
        public void ImportMergesByUidOnce()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                string xml = SavedSample(w);
                string catalog = Catalog(xml);
                int[] expected = Counts(w.data);
                Ui.Press("Создание нового файла", "No");
                Ui.Click(w, "Файл", "Создать");

                Ui.ChooseFile("Импорт каталога продуктов", xml);
                Ui.Click(w, "Редактор", "Импортировать...");
                // Importing the XML into the empty catalogue restores the saved counts, including
                // the agent's website value.
                Assert.Equal(expected, Counts(w.data));
                Assert.Equal("http://furniture.test", w.data.Tables["agents"].Rows[1]["website"]);
                // Importing the .catalog of the same data leaves every count unchanged, so rows
                // already present are matched and not added a second time.
                Ui.ChooseFile("Импорт каталога продуктов", catalog);
                Ui.Click(w, "Редактор", "Импортировать...");
                Assert.Equal(expected, Counts(w.data));
                Assert.True(w.modified);
            });
        }
    }
}
