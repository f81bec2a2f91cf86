/*
 * Checks the window that a new, unnamed catalogue opens with: its title, the 17 standard
 * properties with their two check columns, the filter grid of the first property, the result
 * grid's id and export columns, and a single organisation. The assembly attribute puts every test
 * class into one collection, so xunit runs the tests one after another. This matters because
 * HelpMenu changes PATH for the whole process.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(CollectionBehavior.CollectionPerAssembly)]

namespace Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void NewCatalogueFillsTheGrids()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                Assert.Equal("без имени - ProductCatalog", w.Text);
                var properties = Ui.Find<DataGridView>(w, "propertyGrid");
                Assert.Equal(17, properties.Rows.Count);
                Assert.Equal(new[] { "показ.", "обяз." }, properties.Columns.Cast<DataGridViewColumn>().Take(2).Select(c => c.HeaderText));
                Assert.Equal("Наименование", properties.Columns["denomination"].HeaderText);
                Assert.Equal("Наименование", properties.Rows[0].Cells["denomination"].Value);
                // The first property, Наименование, is current at start, so the value grid shows
                // its text filter.
                Assert.Equal(new[] { "stringvalue" }, Ui.Find<DataGridView>(w, "valueGrid").Columns.Cast<DataGridViewColumn>().Select(c => c.Name)); // the filter of the selected text property
                var result = Ui.Find<DataGridView>(w, "mainGrid");
                Assert.NotNull(result.Columns["id"]);
                Assert.Equal("Эксп.", result.Columns["export"].HeaderText);
                Assert.Equal(1, w.data.Tables["agents"].Rows.Count);
            });
        }
    }
}
