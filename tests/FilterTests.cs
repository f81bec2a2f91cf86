/*
 * Drives the main window's filter panel on the sample catalogue and checks the result grid after
 * every user gesture. Window builds the window, fills it with the sample data and shows the name
 * column, so each test starts from the same four rows: Стол, Стул, Табурет, Табурет. Tick, Select,
 * Type and Row are small gestures that the tests chain: changing a cell, picking a property,
 * typing into a filter cell and finding a filter row. Several helpers pump the event loop after
 * changing a cell, so the change has been handled before the next assertion reads the grids.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using PCClass;

namespace Tests
{
    public class FilterTests
    {
        /// <summary>
        /// Returns the filled window with the name column shown. It hands back the property grid
        /// (propertyGrid) and the result grid (mainGrid) through the out parameters, so callers
        /// need not look them up again.
        /// </summary>
        static MainForm Window(out DataGridView properties, out DataGridView result)
        {
            var w = Ui.MainWindow();
            Sample.Fill(w);
            properties = Ui.Find<DataGridView>(w, "propertyGrid");
            result = Ui.Find<DataGridView>(w, "mainGrid");
            // Names reads the result column keyed by Sample.NameUid, and every test expects that
            // column to be there once Наименование is ticked.
            Tick(properties, "Наименование", "visic", true);
            return w;
        }

        static void Tick(DataGridView properties, string property, string column, bool on)
        {
            // Single throws if the property is missing or listed twice, so a renamed property
            // fails here and not in a later assertion.
            properties.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["denomination"].Value == property).Cells[column].Value = on;
            // Without this pump the grid could still show the previous columns or rows when the
            // caller asserts.
            Application.DoEvents();
        }

        static string[] Names(DataGridView result)
        {
            // The column name is fetched once, outside the lambda, and rows are read in display
            // order, so the expected arrays follow the grid's order.
            string name = Sample.NameUid;
            return result.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[name].Value).ToArray();
        }

        [Fact]
        public void ShownAndObligatoryProperties()
        {
            Ui.Run(() =>
            {
                DataGridView properties, result;
                var w = Window(out properties, out result);
                // Showing Масса нетто adds it as a fourth column after Эксп., № and Наименование.
                Tick(properties, "Масса нетто", "visic", true);
                Assert.Equal(new[] { "Эксп.", "№", "Наименование", "Масса нетто" }, result.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                Assert.Equal(new[] { "Стол", "Стул", "Табурет", "Табурет" }, Names(result));
                // Cells[3] is the mass column. Its values are boxed decimals, and a boxed decimal
                // equals only another decimal, so the expected values carry the m suffix: 12.5m,
                // 4m, 2m, 2.5m.
                Assert.Equal(new object[] { 12.5m, 4m, 2m, 2.5m }, result.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[3].Value));
                // An export tick set before a column is hidden must survive the rebuild: after
                // hiding mass, only three columns remain and row 1 is still ticked.
                result.Rows[1].Cells["export"].Value = true;
                Tick(properties, "Масса нетто", "visic", false);
                Assert.Equal(3, result.Columns.Count);
                Assert.Equal(true, result.Rows[1].Cells["export"].Value);
                // Marking Обозначение in oblic is expected to drop every sample row; clearing the
                // mark brings all four back.
                Tick(properties, "Обозначение", "oblic", true);
                Assert.Empty(Names(result));
                Tick(properties, "Обозначение", "oblic", false);
                Assert.Equal(4, result.Rows.Count);
                w.data.Tables["agents"].Select("uid='" + Sample.Vendor + "'")[0].Delete(); // the organisation of all three
                // Производитель is shown only after its organisation row is deleted, so the grid
                // has to read a reference to a row that no longer counts.
                Tick(properties, "Производитель", "visic", true);
                Assert.Empty(Names(result)); // a value whose organisation is gone is no value
            });
        }
    
        static void Select(DataGridView properties, string property)
        {
            // Making a property current switches the value grid to that property's filter columns.
            Ui.Select(properties, "denomination", property);
        }

        /// <summary>Clicks a cell of the filter grid and types into it, as the user does.</summary>
        static void Type(DataGridView values, int row, string column, string text)
        {
            Ui.Click(values, row, column);
            // BeginEdit(false) opens the editor without selecting its text, so EditingControl is
            // not null when the text is set. The caller commits the text afterwards with Enter or
            // Tab.
            values.BeginEdit(false);
            values.EditingControl.Text = text;
        }

        static int Row(DataGridView values, string column, object value)
        {
            // value.Equals decides the match, so a decimal 10m matches only a decimal cell and not
            // an int 10. This is why callers pass 10m for rvalue.
            return values.Rows.Cast<DataGridViewRow>().Single(r => value.Equals(r.Cells[column].Value)).Index;
        }

        [Fact]
        public void FiltersByType()
        {
            Ui.Run(() =>
            {
                DataGridView properties, result;
                var w = Window(out properties, out result);
                var values = Ui.Find<DataGridView>(w, "valueGrid");
                var tree = Ui.Find<TreeView>(w, "filterTree");

                // typed into the filter grid's new row, each applied on Enter; then another property
                Select(properties, "Наименование");
                // A text property gets one stringvalue filter column.
                Assert.Equal(new[] { "stringvalue" }, values.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                // Ст in the new row, applied with Enter, keeps Стол and Стул and drops both
                // Табурет rows.
                Type(values, values.NewRowIndex, "stringvalue", "Ст");
                Ui.Key(values, Keys.Enter);
                Assert.Equal(new[] { "Стол", "Стул" }, Names(result));
                // Emptying that same filter row and pressing Enter lifts the filter, and all four
                // rows return.
                Type(values, Row(values, "stringvalue", "Ст"), "stringvalue", "");
                Ui.Key(values, Keys.Enter);
                Assert.Equal(4, result.Rows.Count);

                Select(properties, "Масса нетто");
                // A number property gets a range of two columns, lvalue and rvalue.
                Assert.Equal(new[] { "lvalue", "rvalue" }, values.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                // The range 3 to 10 goes into one row, with Tab moving to rvalue. Of the masses
                // 12.5, 4, 2 and 2.5, only Стул's 4 lies inside.
                Type(values, values.NewRowIndex, "lvalue", "3");
                Ui.Key(values, Keys.Tab);
                values.BeginEdit(false);
                values.EditingControl.Text = "10";
                Ui.Key(values, Keys.Enter);
                Assert.Equal(new[] { "Стул" }, Names(result));
                // Clearing lvalue leaves only the upper bound 10, so 4, 2 and 2.5 pass and Стол's
                // 12.5 does not.
                Type(values, Row(values, "rvalue", 10m), "lvalue", "");
                Ui.Key(values, Keys.Enter);
                Assert.Equal(new[] { "Стул", "Табурет", "Табурет" }, Names(result));
                // The whole row is selected before Delete is pressed, so the row is removed and
                // not just a cell cleared.
                values.Rows[Row(values, "rvalue", 10m)].Selected = true;
                Ui.Key(values, Keys.Delete);
                Assert.Equal(4, result.Rows.Count);

                Select(properties, "Сертифицирован");
                // A check property has one boolvalue column. Clicking the new row's cell stores
                // true, and only Стол passes.
                Assert.Equal(new[] { "boolvalue" }, values.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                Ui.Click(values, values.NewRowIndex, "boolvalue");
                Ui.Key(values, Keys.Enter);
                Assert.Equal(new[] { "Стол" }, Names(result));
                values.Rows[Row(values, "boolvalue", true)].Selected = true;
                Ui.Key(values, Keys.Delete);
                Assert.Equal(4, result.Rows.Count);

                // A classification property replaces the value grid with the class tree, which has
                // a single top node.
                Select(properties, "Категория");
                Assert.True(tree.Visible);
                TreeNode furniture = tree.Nodes.Cast<TreeNode>().Single();
                // Checking the top node's first child keeps Стул and both Табурет. Checking the
                // top node as well brings Стол back.
                furniture.Nodes[0].Checked = true;
                Assert.Equal(new[] { "Стул", "Табурет", "Табурет" }, Names(result));
                furniture.Checked = true;
                Assert.Equal(4, result.Rows.Count);

                Select(properties, "Производитель");
                // An organisation property hides the tree. Only columns that are visible and wider
                // than 5 pixels are compared, so hidden key columns do not count.
                Assert.False(tree.Visible);
                Assert.Equal(new[] { "Выбор", "Наименование (Имя)" }, values.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible && c.Width > 5).Select(c => c.HeaderText));
                // Ticking only the sample's other organisation leaves no product. Ticking
                // Мебельщик too brings all four back.
                values.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["denomination"].Value == "Example Vendor,Llc.").Cells["check"].Value = true;
                Application.DoEvents();
                Assert.Empty(Names(result));
                values.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["denomination"].Value == "Мебельщик").Cells["check"].Value = true;
                Assert.Equal(4, result.Rows.Count);
            });
        }
    
        [Fact]
        public void FileColumnLinksOpenThePicture()
        {
            // A 5 by 4 PNG is written before the window is built; the test expects row 0's link to
            // point to it and row 1's link to a file that cannot be shown.
            string picture = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "table.png");
            using (var image = new Bitmap(5, 4)) image.Save(picture, ImageFormat.Png);
            Ui.Run(() =>
            {
                DataGridView properties, result;
                var w = Window(out properties, out result);
                Tick(properties, "Фото", "visic", true);
                // Showing a file property must give exactly one link column, headed Фото.
                var links = result.Columns.OfType<DataGridViewLinkColumn>().Single();
                Assert.Equal("Фото", links.HeaderText);
                // Clicking row 0's link is expected to open a viewer form titled with the file
                // path that holds the 5 by 4 picture.
                Ui.Protected(result, "OnCellContentClick", new DataGridViewCellEventArgs(links.Index, 0));
                Form viewer = Application.OpenForms.Cast<Form>().Single(o => o.Text == picture);
                Assert.Equal(new Size(5, 4), viewer.Controls.OfType<PictureBox>().Single().Image.Size);
                bool missing = false;
                // missing turns true only inside the handler for the Ошибка box, so the assertion
                // proves that row 1's click raised that error.
                Ui.WhenOpen("Ошибка", box => { missing = true; Ui.Press(box, "OK"); });
                Ui.Protected(result, "OnCellContentClick", new DataGridViewCellEventArgs(links.Index, 1));
                Assert.True(missing);
            });
        }

        [Fact]
        public void HelpMenu()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                // The help item stays checked while its page is open. After the page is closed and
                // messages are pumped, it must be unchecked.
                Ui.Click(w, "Справка", "Справка");
                // Items[2] is taken as the Справка menu, and its first drop-down entry as the help
                // page item.
                var help = (ToolStripMenuItem)((ToolStripMenuItem)w.MainMenuStrip.Items[2]).DropDownItems[0];
                Assert.True(help.Checked);
                Form page = Application.OpenForms.Cast<Form>().Single(o => o.Text == "Справка");
                Assert.Single(page.Controls.OfType<WebBrowser>()); // Mono's has no engine here and gives no text back
                // Because the browser gives back no text, the help text is read from MainForm's
                // resources under the key Help.
                string resource = (string)new System.ComponentModel.ComponentResourceManager(typeof(MainForm)).GetObject("Help");
                Assert.Contains("Экспортировать выбранные продукты", resource);
                page.Close();
                Application.DoEvents();
                Assert.False(help.Checked);

                // The About box's labels and logo are checked inside the handler. After OK, no
                // form with that title may stay open.
                Ui.WhenOpen("О программе", about =>
                {
                    Assert.Equal(new[] { "ProductCatalog   Версия 1.01 Light", "©ООО «Образец», 2010" }, about.Controls.OfType<Label>().Select(l => l.Text));
                    Assert.NotNull(about.Controls.OfType<PictureBox>().Single().Image);
                    Ui.Press(about, "OK");
                });
                Ui.Click(w, "Справка", "О программе...");
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), o => o.Text == "О программе");

                // the system's opener, here a stand-in first on PATH that writes down the address
                string opener = FileTests.Temp("xdg-open"), address = opener + ".address";
                // When the Internet page item is clicked, this script writes its first argument to
                // a .address file beside itself, so the test can read back which address was
                // opened.
                System.IO.File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" > \"$0.address\"\n");
                // WaitForExit ensures the script is executable before the menu click needs it.
                System.Diagnostics.Process.Start("chmod", "+x " + opener).WaitForExit();
                Environment.SetEnvironmentVariable("PATH", System.IO.Path.GetDirectoryName(opener) + ":" + Environment.GetEnvironmentVariable("PATH"));
                Ui.Click(w, "Справка", "Страница в Интернет");
                // The expected text ends in a newline because echo appends one.
                Assert.True(FileTests.Within(10, () => System.IO.File.Exists(address) && System.IO.File.ReadAllText(address) == "http://vendor.example\n"));
            });
        }
    }
}
