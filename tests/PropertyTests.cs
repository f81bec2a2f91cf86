/*
 * Drives the property definition forms opened through Редактор, Определение свойств. These are the
 * list of defined properties and the form behind its Добавить and Копировать buttons, which sets a
 * property's name, comment and type, and for numbers its quantity and unit, for classifications
 * its class tree. Define nests the two forms: the definition steps are supplied, the list's button
 * is pressed, then the list is accepted, and only after all that is the menu clicked. Each test
 * then reads the main window's stdproperties, quantities, units and partorder tables, or the
 * property grid's row count, to see what accepting or cancelling kept. A last test covers the
 * organisations form.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using PCClass;

namespace Tests
{
    public class PropertyTests
    {
        /// <summary>
        /// These captions identify the two forms the tests answer.
        /// </summary>
        const string ListTitle = "Определённые свойства", NewTitle = "Определение нового свойства";

        static DataRow Property(MainForm w, string name)
        {
            // Single throws if no row or several rows have that name, so a duplicated definition
            // fails here.
            return w.data.Tables["stdproperties"].Select("denomination='" + name + "'").Single();
        }

        /// <summary>Opens Определение свойств, then PropertyForm through Добавить (or Копировать), and fills it.</summary>
        static void Define(MainForm w, string button, Action<Form> fill)
        {
            // The order is fixed: first the definition form's steps, then the list's button, then
            // Принять on the list, all before the menu click.
            Ui.WhenOpen(ListTitle, list =>
            {
                Ui.WhenOpen(NewTitle, fill);
                Ui.Press(list, button);
                Ui.Press(list, "Принять");
            });
            Ui.Click(w, "Редактор", "Определение свойств");
        }

        static void Name(Form f, string name)
        {
            // Types straight into the name box; a name is needed for Принять to be accepted.
            Ui.Find<TextBox>(f, "denominationSetter").Text = name;
        }

        [Fact]
        public void PropertiesListDeletesEditsAcceptsAndCancels()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                w.modified = false;
                Ui.WhenOpen(ListTitle, f =>
                {
                    var grid = Ui.Find<DataGridView>(f, "grid");
                    // The list shows the 17 standard properties. The first column is skipped, and
                    // row 3's type name reads Масса, кг.
                    Assert.Equal(17, grid.Rows.Count);
                    Assert.Equal(new[] { "Наименование", "Наименование типа", "Комментарий" },
                        grid.Columns.Cast<DataGridViewColumn>().Skip(1).Select(c => c.HeaderText));
                    Assert.Equal("Масса, кг", grid.Rows[3].Cells["typedenom"].Value);
                    // Deleting Обозначение and then adding Артикул keeps the count at 17, checked
                    // both in the table and in the main window's property grid.
                    Ui.Select(grid, "denomination", "Обозначение");
                    Ui.Press(f, "Удалить");
                    Ui.WhenOpen(NewTitle, p => { Name(p, "Артикул"); Ui.Press(p, "Принять"); }); // after a deletion
                    Ui.Press(f, "Добавить");
                    grid.Rows[0].Cells["comment"].Value = "главное";
                    Ui.Press(f, "Принять");
                });
                Ui.Click(w, "Редактор", "Определение свойств");
                Assert.Equal(17, Ui.Find<DataGridView>(w, "propertyGrid").Rows.Count);
                // A property added without picking a type becomes текст.
                Assert.Equal("текст", Property(w, "Артикул")["typedenom"]);
                Assert.Equal("главное", Property(w, "Наименование")["comment"]);
                Assert.True(w.modified);

                Ui.WhenOpen(ListTitle, f =>
                {
                    // A deletion followed by Отменить leaves all 17 rows.
                    Ui.Select(Ui.Find<DataGridView>(f, "grid"), "denomination", "Товарный знак");
                    Ui.Press(f, "Удалить");
                    Ui.Press(f, "Отменить");
                });
                Ui.Click(w, "Редактор", "Определение свойств");
                Assert.Equal(17, w.data.Tables["stdproperties"].Rows.Count);
            });
        }

        [Fact]
        public void SimpleTypesAndTheEmptyName()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                bool refused = false;
                Define(w, "Добавить", f =>
                {
                    // At the start both the unit grid and the class tree are hidden, because текст
                    // is the checked type.
                    Assert.False(Ui.Find<DataGridView>(f, "unitGrid").Visible); // the panels of текст, checked at start
                    Assert.False(Ui.Find<TreeView>(f, "classificationSetter").Visible);
                    // refused turns true only if Принять with an empty name raises Ошибка, and the
                    // form must stay visible.
                    Ui.WhenOpen("Ошибка", box => { refused = true; Ui.Press(box, "OK"); });
                    Ui.Press(f, "Принять");
                    Assert.True(f.Visible);
                    Name(f, "Цвет");
                    Ui.Find<TextBox>(f, "commentSetter").Text = "основной";
                    Ui.Press(f, "Принять");
                });
                Assert.True(refused);
                Assert.Equal("основной", Property(w, "Цвет")["comment"]);
                // With no type picked, the stored type is Text.
                Assert.Equal((int)PropertyType.Text, Property(w, "Цвет")["type"]);
                // Each radio button's name is also used as the new property's name, so Property
                // finds the row by the button name and checks its PropertyType.
                foreach (var type in new[] { Tuple.Create("boolTypeSetter", PropertyType.Check), Tuple.Create("imageTypeSetter", PropertyType.File), Tuple.Create("agentTypeSetter", PropertyType.Agent) })
                {
                    Define(w, "Добавить", f =>
                    {
                        Name(f, type.Item1);
                        Ui.Find<RadioButton>(f, type.Item1).PerformClick();
                        Ui.Press(f, "Принять");
                    });
                    Assert.Equal((int)type.Item2, Property(w, type.Item1)["type"]);
                }
                Assert.Equal("галочка", Property(w, "boolTypeSetter")["typedenom"]);
                // 17 standard properties plus Цвет and the three typed ones give 21 rows.
                Assert.Equal(21, Ui.Find<DataGridView>(w, "propertyGrid").Rows.Count);
            });
        }

        [Fact]
        public void NumberWithItsQuantitiesAndUnits()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                var quantities = w.data.Tables["quantities"];
                var units = w.data.Tables["units"];
                // The counts are taken first so that additions and the later deletion can be
                // checked as differences.
                int quantityCount = quantities.Rows.Count, unitCount = units.Rows.Count;
                Define(w, "Добавить", f =>
                {
                    Name(f, "Пробег");
                    Ui.Find<RadioButton>(f, "numberTypeSetter").PerformClick();
                    var unitGrid = Ui.Find<DataGridView>(f, "unitGrid");
                    Assert.True(unitGrid.Visible);
                    // A new quantity Путь is added with its base unit верста, symbols вр and vr.
                    Ui.Type("Наименование новой величины", "Путь");
                    Ui.Type("Наименование единицы измерения", "верста");
                    Ui.Type("Российское обозначение ед. измер.", "вр");
                    Ui.Type("Международное обозначение ед. измер.", "vr");
                    Ui.Find<Button>(f, "addQuantButton").PerformClick();
                    var selector = Ui.Find<ComboBox>(f, "quantitySelector");
                    // The new quantity is taken to be the last entry in the selector; selecting it
                    // shows its units.
                    selector.SelectedIndex = selector.Items.Count - 1;
                    Application.DoEvents();
                    // сажень is added as 500 base units, giving the quantity two units.
                    Ui.Type("Наименование единицы измерения", "сажень");
                    Ui.Type("Кратность к основной ед. измер.", "500");
                    Ui.Type("Российское обозначение ед. измер.", "саж");
                    Ui.Type("Международное обозначение ед. измер.", "sazh");
                    Ui.Find<Button>(f, "addUnitButton").PerformClick();
                    Assert.Equal(2, unitGrid.Rows.Count);
                    // много is not a number, so an Ошибка box comes up and the grid keeps its two
                    // units.
                    Ui.Type("Наименование единицы измерения", "пядь");
                    Ui.Type("Кратность к основной ед. измер.", "много");
                    Ui.Press("Ошибка", "OK");
                    Ui.Find<Button>(f, "addUnitButton").PerformClick(); // not a number: no unit
                    Assert.Equal(2, unitGrid.Rows.Count);
                    Ui.Select(unitGrid, "denomination", "сажень");
                    // The multiple is stored as the decimal 500. Deleting сажень then leaves
                    // верста alone.
                    Assert.Equal(500m, unitGrid.SelectedRows[0].Cells["times"].Value);
                    Ui.Find<Button>(f, "deleteUnitButton").PerformClick();
                    Assert.Equal(1, unitGrid.Rows.Count);
                    // Selecting верста before Принять makes it the property's unit. subtype holds
                    // its uid, and the type name joins the quantity and the Russian symbol as
                    // Путь, вр.
                    Ui.Select(unitGrid, "denomination", "верста");
                    Ui.Press(f, "Принять");
                });
                Assert.Equal(units.Select("denomination='верста'").Single()["uid"], Property(w, "Пробег")["subtype"]);
                Assert.Equal("Путь, вр", Property(w, "Пробег")["typedenom"]);
                // The net gain is one quantity and one unit, because сажень was deleted.
                Assert.Equal(quantityCount + 1, quantities.Rows.Count);
                Assert.Equal(unitCount + 1, units.Rows.Count);

                Define(w, "Добавить", f =>
                {
                    Name(f, "Ход");
                    Ui.Find<RadioButton>(f, "numberTypeSetter").PerformClick();
                    // Deleting Путь from another definition removes the quantity together with its
                    // unit, bringing both counts back to their starting values.
                    Ui.Pick("Удаление типа величины", "Путь");
                    Ui.Find<Button>(f, "deleteQuantButton").PerformClick();
                    Ui.Press(f, "Принять");
                });
                Assert.Equal(quantityCount, quantities.Rows.Count);
                Assert.Equal(unitCount, units.Rows.Count);

                // the standard units: how many base units each one is
                foreach (var unit in new[] { Tuple.Create("киловатт", 1e3), Tuple.Create("мегаватт", 1e6), Tuple.Create("килоньютон", 1e3), Tuple.Create("паскаль", 1.0),
                    Tuple.Create("литр в секунду", 1e-3), Tuple.Create("литр в минуту", 1e-3 / 60), Tuple.Create("литр в час", 1e-3 / 3600), Tuple.Create("литр в сутки", 1e-3 / 86400),
                    Tuple.Create("оборот в секунду", 2 * Math.PI), Tuple.Create("оборот на секунду в квадрате", 2 * Math.PI) })
                    Assert.Equal(unit.Item2, (double)(decimal)units.Select("denomination='" + unit.Item1 + "'").Single()["times"], unit.Item2 / 1e9);
            });
        }

        /// <summary>Adds a node under the selected one with Добавить and types its name in place.</summary>
        static void AddNode(Form f, TreeNode under, string name)
        {
            var tree = Ui.Find<TreeView>(f, "classificationSetter");
            // A null under selects nothing; the new node is then expected under the first top
            // node.
            tree.SelectedNode = under;
            Ui.Find<Button>(f, "addClassButton").PerformClick();
            Application.DoEvents();
            // The new node is taken to be the last child of under, or of tree.Nodes[0] when under
            // is null.
            TreeNode added = (under ?? tree.Nodes[0]).Nodes.Cast<TreeNode>().Last();
            Ui.Controls(tree).OfType<TextBox>().Single().Text = name;
            // EndEdit(false) commits the typed label instead of cancelling it.
            added.EndEdit(false);
            Application.DoEvents();
        }

        [Fact]
        public void ClassificationTreeAddsAndDeletesSubtrees()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                Define(w, "Добавить", f =>
                {
                    Name(f, "Вид");
                    Ui.Find<RadioButton>(f, "classificationTypeSetter").PerformClick();
                    var tree = Ui.Find<TreeView>(f, "classificationSetter");
                    // Мебель goes under the root, Стулья under Мебель, and Столы beside Мебель.
                    AddNode(f, null, "Мебель");
                    AddNode(f, tree.Nodes[0].Nodes[0], "Стулья");
                    AddNode(f, tree.Nodes[0], "Столы");
                    // Deleting Мебель takes its child Стулья with it, leaving only Столы under the
                    // root.
                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    Ui.Find<Button>(f, "deleteClassButton").PerformClick();
                    Assert.Equal(new[] { "Столы" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Ui.Press(f, "Принять");
                });
                Define(w, "Добавить", f =>
                {
                    Name(f, "Сорт");
                    Ui.Find<RadioButton>(f, "classificationTypeSetter").PerformClick();
                    AddNode(f, null, "Первый");
                    var tree = Ui.Find<TreeView>(f, "classificationSetter");
                    tree.SelectedNode = tree.Nodes[0]; // the root, with no row of its own
                    Ui.Find<Button>(f, "deleteClassButton").PerformClick();
                    // Deleting the root empties the tree, and Принять still accepts a
                    // classification with no class.
                    Assert.Empty(tree.Nodes);
                    Ui.Press(f, "Принять"); // with no class at all
                });
                Assert.Equal((int)PropertyType.Classification, Property(w, "Сорт")["type"]);
                var partorder = w.data.Tables["partorder"];
                // partorder holds only Столы: the deleted subtree left no rows, and Сорт's class
                // went with its root. Столы's parent is the root whose id Вид keeps in subtype.
                Assert.Equal(new[] { "Столы" }, partorder.Rows.Cast<DataRow>().Select(r => r["denomination"]));
                Assert.Equal(Property(w, "Вид")["subtype"], partorder.Rows[0]["parentid"]);
            });
        }

        [Fact]
        public void CopyPreloadsTheProperty()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                Sample.Fill(w);
                foreach (string source in new[] { "Масса нетто", "Категория" })
                {
                    // The source row is selected in the list before Копировать opens the
                    // definition form preloaded from it.
                    Ui.WhenOpen(ListTitle, list => Ui.Select(Ui.Find<DataGridView>(list, "grid"), "denomination", source));
                    Define(w, "Копировать", f =>
                    {
                        Assert.Equal(source, Ui.Find<TextBox>(f, "denominationSetter").Text);
                        // The type is locked on a copy.
                        Assert.False(Ui.Find<RadioButton>(f, "textTypeSetter").Enabled);
                        if (source == "Масса нетто")
                        {
                            // A number copy shows its quantity and its unit already selected; a
                            // classification copy shows its tree.
                            Assert.Equal("Масса", Ui.Find<ComboBox>(f, "quantitySelector").Text);
                            Assert.Equal("килограмм", Ui.Find<DataGridView>(f, "unitGrid").SelectedRows[0].Cells["denomination"].Value);
                        }
                        else
                            Assert.Equal(new[] { "Мебель" }, Ui.Find<TreeView>(f, "classificationSetter").Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                        Name(f, source + " 2");
                        Ui.Press(f, "Принять");
                    });
                }
                // The number copy shares the original's unit, so the subtypes are equal.
                Assert.Equal(Property(w, "Масса нетто")["subtype"], Property(w, "Масса нетто 2")["subtype"]);
                // The classification copy gets a new root with its own Мебель and Стулья rows,
                // which are two of the four partorder rows.
                Guid root = (Guid)Property(w, "Категория 2")["subtype"];
                DataRow furniture = w.data.Tables["partorder"].Select("parentid='" + root + "'").Single();
                Assert.Equal("Мебель", furniture["denomination"]);
                Assert.Equal("Стулья", w.data.Tables["partorder"].Select("parentid='" + furniture["uid"] + "'").Single()["denomination"]);
                Assert.Equal(4, w.data.Tables["partorder"].Rows.Count);
            });
        }
    
        /// <summary>The property forms of the other part, ProductCatalog00Rel.</summary>
        [Fact]
        public void OtherPartsFormsCopyNothingUnselectedAndKeepTheType()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                Ui.WhenOpen(ListTitle, list =>
                {
                    var grid = Ui.Find<DataGridView>(list, "grid");
                    Assert.Equal(17, grid.Rows.Count);
                    grid.ClearSelection();
                    // A Копировать press with nothing selected must open no definition form.
                    Ui.Press(list, "Копировать"); // no row selected: nothing to copy
                    foreach (string type in new[] { "imageTypeSetter", "classificationTypeSetter", "numberTypeSetter" })
                    {
                        Ui.WhenOpen(NewTitle, f =>
                        {
                            Name(f, type);
                            Ui.Find<RadioButton>(f, type).PerformClick();
                            // The number form rejects много and keeps минута, one of the standard
                            // units, as the property's unit.
                            if (type == "numberTypeSetter")
                            {
                                Ui.Type("Наименование единицы измерения", "миг");
                                Ui.Type("Кратность к основной ед. измер.", "много");
                                Ui.Press("Ошибка", "OK");
                                Ui.Find<Button>(f, "addUnitButton").PerformClick(); // not a number: no unit
                                Ui.Select(Ui.Find<DataGridView>(f, "unitGrid"), "denomination", "минута");
                            }
                            Ui.Press(f, "Принять");
                        });
                        Ui.Press(list, "Добавить");
                    }
                    Ui.Press(list, "Принять");
                });
                // The steps above run on the list that ProductCatalog00Rel.PropertiesForm opens.
                new ProductCatalog00Rel.PropertiesForm(w).ShowDialog();
                Assert.Equal((int)PropertyType.File, Property(w, "imageTypeSetter")["type"]);
                Assert.Equal((int)PropertyType.Classification, Property(w, "classificationTypeSetter")["type"]);
                Assert.Equal((int)PropertyType.Number, Property(w, "numberTypeSetter")["type"]);
                // The number property refers to минута, and миг was never stored.
                Assert.Equal(w.data.Tables["units"].Select("denomination='минута'").Single()["uid"], Property(w, "numberTypeSetter")["subtype"]);
                Assert.Empty(w.data.Tables["units"].Select("denomination='миг'"));
            });
        }

        [Fact]
        public void OrganisationsAcceptCancelAndOpenAPicture()
        {
            // A 4 by 3 PNG whose path is typed as the first organisation's e-mail, so that a
            // double-click on that cell can open it.
            string picture = FileTests.Temp("logo.png");
            using (var image = new System.Drawing.Bitmap(4, 3)) image.Save(picture, System.Drawing.Imaging.ImageFormat.Png);
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                w.modified = false;
                var agents = w.data.Tables["agents"];
                Ui.WhenOpen("Организации и люди", f =>
                {
                    var grid = f.Controls.OfType<DataGridView>().Single();
                    // The first column is skipped; the four columns after it are compared by
                    // header.
                    Assert.Equal(new[] { "Наименование (Имя)", "Вэб-сайт", "Эл. почта", "Телефоны" }, grid.Columns.Cast<DataGridViewColumn>().Skip(1).Select(c => c.HeaderText));
                    Ui.Edit(grid, 0, "telephone", "555-01");
                    Ui.Edit(grid, 0, "email", picture);
                    // A new organisation Поставщик is entered in the new row after row 0 has been
                    // edited.
                    Ui.Edit(grid, grid.NewRowIndex, "denomination", "Поставщик");
                    Ui.Press(f, "Принять");
                });
                Ui.Click(w, "Редактор", "Организации/люди");
                Assert.Equal("555-01", agents.Rows[0]["telephone"]); // kept when the user moved into the new row
                Assert.Single(agents.Select("denomination='Поставщик'"));
                Assert.True(w.modified);

                Ui.WhenOpen("Организации и люди", f =>
                {
                    var grid = f.Controls.OfType<DataGridView>().Single();
                    // A double-click on row 0's e-mail cell must open a viewer titled with that
                    // path and showing the 4 by 3 picture.
                    Ui.Protected(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(grid.Columns["email"].Index, 0));
                    Form viewer = Application.OpenForms.Cast<Form>().Single(o => o.Text == picture);
                    Assert.Equal(new System.Drawing.Size(4, 3), viewer.Controls.OfType<PictureBox>().Single().Image.Size);
                    viewer.Close();
                    // This phone edit is followed by Отменить, so row 0 must keep 555-01.
                    Ui.Edit(grid, 0, "telephone", "555-02");
                    Ui.Press(f, "Отменить");
                });
                Ui.Click(w, "Редактор", "Организации/люди");
                Assert.Equal("555-01", agents.Rows[0]["telephone"]);
            });
        }
    }
}
