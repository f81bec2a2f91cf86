/*
 * Exercises the products editor reached through Редактор: adding, copying and deleting products,
 * giving them properties and typed values, and accepting or cancelling the whole session. Edit
 * supplies the form's steps and then clicks the menu item. AddProduct and AddProperty answer the
 * name and value prompts before pressing the button that raises them. When the form has closed,
 * each test reads the main window's DataSet tables directly to see what Принять wrote and what
 * Отменить rolled back, including the modified flag. The last test runs the same steps on the form
 * of ProductCatalog00Rel.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using PCClass;

namespace Tests
{
    public class ProductFormTests
    {
        /// <summary>
        /// Serves both as the form's caption and as the text of the menu item that opens it.
        /// </summary>
        const string Title = "Продукты и их свойства";

        static void Edit(MainForm w, Action<Form> steps)
        {
            // The steps for the Title form are supplied before the click that opens the form.
            Ui.WhenOpen(Title, steps);
            Ui.Click(w, "Редактор", Title);
        }

        static void AddProduct(Form f, string name)
        {
            // The name is supplied first, because the click on addProductButton is what asks for
            // it.
            Ui.Type("Наименование нового продукта", name);
            Ui.Find<Button>(f, "addProductButton").PerformClick();
        }

        static string[] Products(MainForm w)
        {
            // Rows marked Deleted are skipped because reading a field of a deleted DataRow throws;
            // the rest keep table order.
            return w.data.Tables["productsets"].Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).Select(r => (string)r["denomination"]).ToArray();
        }

        [Fact]
        public void AddCopyAndAcceptProducts()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                // Clearing modified first lets the later assertion prove that Принять set it.
                w.modified = false;
                Edit(w, f =>
                {
                    AddProduct(f, "Шкаф"); // then at once, with no click, a property with its value, and a copy
                    // Масса нетто gets the value 12 through the prompt that AddProperty raises.
                    AddProperty(f, "Масса нетто", () => Ui.Type("Значение свойства Масса нетто", "12"));
                    Ui.Type("Значение свойства Наименование", "Шкаф-купе");
                    Ui.Find<Button>(f, "addValueButton").PerformClick(); // to the current property, Наименование
                    // The copy Шкаф 2 takes Шкаф's mass 12, and both of its name values become
                    // Шкаф 2, as the checks on productset 1 show.
                    Ui.Type("Наименование нового продукта", "Шкаф 2");
                    Ui.Find<Button>(f, "copyProductButton").PerformClick();
                    AddProduct(f, "Полка");
                    var products = Ui.Find<DataGridView>(f, "productGrid");
                    // The list is sorted descending before Полка is selected, so П-1 must reach
                    // the product under the selection, productset 2, and not the row that used to
                    // be at that position.
                    products.Sort(products.Columns["denomination"], System.ComponentModel.ListSortDirection.Descending);
                    Ui.Select(products, "denomination", "Полка");
                    AddProperty(f, "Обозначение", () => Ui.Type("Значение свойства Обозначение", "П-1"));
                    // Idle is raised by hand so that any Idle handler setting the buttons' Enabled
                    // state has run before the check. After an addition, deleting is disabled.
                    Application.RaiseIdle(EventArgs.Empty);
                    Assert.False(Ui.Find<Button>(f, "deleteProductButton").Enabled);
                    Ui.Press(f, "Принять");
                });
                Assert.True(w.modified);
                Assert.Equal(new[] { "Шкаф", "Шкаф 2", "Полка" }, Products(w));
                var values = w.data.Tables["productpropvalues"];
                // The lambda reads stringvalue for property 0, the name, and decvalue for the
                // others, giving name, mass and second name in insertion order.
                Assert.Equal(new object[] { "Шкаф", 12m, "Шкаф-купе" }, values.Select("productset=0").Select(r => r["propertyid"].Equals(0) ? r["stringvalue"] : r["decvalue"]));
                Assert.Equal(new object[] { "Шкаф 2", 12m, "Шкаф 2" }, values.Select("productset=1").Select(r => r["propertyid"].Equals(0) ? r["stringvalue"] : r["decvalue"]));
                // The copy holds two property sets, name and mass, but three values, because the
                // name has two.
                Assert.Equal(2, w.data.Tables["propertysets"].Select("productset=1").Length);
                Assert.Equal("П-1", values.Select("propertyid=1").Single()["stringvalue"]); // to the selected product of the sorted list
                Assert.Equal(2, values.Select("propertyid=1").Single()["productset"]);
                Assert.Equal(5, Ui.Find<DataGridView>(w, "mainGrid").Rows.Count); // two names of Шкаф and of its copy give two rows each
            });
        }
    
        static void AddProperty(Form f, string property, Action answerValue)
        {
            // The property is picked first and answerValue answers the value prompt that follows.
            // The click on addPropertyButton comes last, because it raises both prompts.
            Ui.Pick("Добавление свойства", property);
            answerValue();
            Ui.Find<Button>(f, "addPropertyButton").PerformClick();
        }

        [Fact]
        public void ValuesByType()
        {
            string picture = FileTests.Temp("photo.png");
            // A 3 by 2 PNG lets the test check the picture size both in the value dialog and in
            // the form's preview.
            using (var image = new Bitmap(3, 2)) image.Save(picture, ImageFormat.Png);
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                Sample.Fill(w);
                int id = 0;
                Edit(w, f =>
                {
                    AddProduct(f, "Кресло");
                    // id is kept so that the checks made after the form closes can find Кресло's
                    // values.
                    id = (int)w.data.Tables["productsets"].Select("denomination='Кресло'")[0]["id"];
                    var properties = Ui.Find<DataGridView>(f, "propertyGrid");
                    var values = Ui.Find<DataGridView>(f, "valueGrid");
                    // Кресло is made current by its id, so every following property goes to it.
                    Ui.Select(Ui.Find<DataGridView>(f, "productGrid"), "id", id);
                    AddProperty(f, "Обозначение", () => Ui.Type("Значение свойства Обозначение", "КР-1"));
                    AddProperty(f, "Масса нетто", () => Ui.Type("Значение свойства Масса нетто", "7"));
                    AddProperty(f, "Сертифицирован", () => Ui.Type("Значение свойства Сертифицирован", "да"));
                    // The file value has its own dialog: Файл answers a file chooser with picture,
                    // the preview must show the 3 by 2 image, and Принять keeps it.
                    AddProperty(f, "Фото", () => Ui.WhenOpen("Значение свойства Фото", v =>
                    {
                        Ui.ChooseFile("Open", picture);
                        Ui.Press(v, "Файл");
                        Assert.Equal(new Size(3, 2), Ui.Controls(v).OfType<PictureBox>().Single().Image.Size);
                        Ui.Press(v, "Принять");
                    }));
                    // Classification and organisation values are picked by name from a list. Both
                    // the referenced uid and the name are checked below.
                    AddProperty(f, "Категория", () => Ui.Pick("Значение свойства Категория", "Стулья"));
                    AddProperty(f, "Производитель", () => Ui.Pick("Значение свойства Производитель", "Мебельщик"));

                    Ui.Select(properties, "propertyname", "Масса нетто");
                    Assert.Equal("Значение", values.Columns["decvalue"].HeaderText);
                    // восемь is not a number, so an Ошибка box comes up and no value is added; the
                    // mass keeps its single value 7.
                    Ui.Type("Значение свойства Масса нетто", "восемь");
                    Ui.Press("Ошибка", "OK");
                    Ui.Find<Button>(f, "addValueButton").PerformClick(); // not a number: no value
                    Assert.Equal(1, values.Rows.Count);
                    // 8 is accepted and becomes the mass's second value.
                    Ui.Type("Значение свойства Масса нетто", "8");
                    Ui.Find<Button>(f, "addValueButton").PerformClick();
                    Assert.Equal(2, values.Rows.Count);
                    Ui.Select(properties, "propertyname", "Сертифицирован");
                    Assert.Equal("Значение", values.Columns["boolvalue"].HeaderText);
                    Ui.Select(properties, "propertyname", "Категория");
                    Assert.Equal("Значение", values.Columns["stringvalue"].HeaderText);
                    Ui.Select(properties, "propertyname", "Фото");
                    // Selecting a file value shows that picture in the form's pictureBox.
                    Ui.Select(values, "stringvalue", picture);
                    Assert.Equal(new Size(3, 2), ((ProductForm)f).pictureBox.Image.Size);
                    Ui.Press(f, "Принять");
                });
                // Reads one column of Кресло's first value row for a property id. Property 1 is
                // Обозначение; the other ids come from Sample.
                Func<int, string, object> value = (property, column) => w.data.Tables["productpropvalues"].Select("productset=" + id + " AND propertyid=" + property)[0][column];
                Assert.Equal("КР-1", value(1, "stringvalue"));
                // Both masses are kept, in the order they were entered: 7, then 8.
                Assert.Equal(new object[] { 7m, 8m }, w.data.Tables["productpropvalues"].Select("productset=" + id + " AND propertyid=" + Sample.Mass).Select(r => r["decvalue"]));
                Assert.Equal(true, value(Sample.Check, "boolvalue"));
                Assert.Equal(picture, value(Sample.File, "stringvalue"));
                Assert.Equal(Sample.Chairs, value(Sample.Kind, "refvalue"));
                Assert.Equal("Стулья", value(Sample.Kind, "stringvalue"));
                Assert.Equal(Sample.Vendor, value(Sample.Maker, "refvalue"));
                Assert.Equal("Мебельщик", value(Sample.Maker, "stringvalue"));
            });
        }

        [Fact]
        public void CancelRollsBackAndEachChangeLocksTheOther()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                Sample.Fill(w);
                w.modified = false;
                Edit(w, f =>
                {
                    var products = Ui.Find<DataGridView>(f, "productGrid");
                    var properties = Ui.Find<DataGridView>(f, "propertyGrid");
                    Assert.Equal("Значение", Ui.Find<DataGridView>(f, "valueGrid").Columns["stringvalue"].HeaderText); // the current property's values
                    Ui.Select(products, "denomination", "Табурет");
                    // Deleting Табурет leaves Стол and Стул, and the property grid shows the 6
                    // properties of the product that becomes current.
                    Ui.Find<Button>(f, "deleteProductButton").PerformClick();
                    Assert.Equal(new[] { "Стол", "Стул" }, Products(w));
                    Assert.Equal(6, properties.Rows.Count); // of the product now current
                    // After a deletion, adding and copying products and adding properties are all
                    // disabled.
                    Application.RaiseIdle(EventArgs.Empty);
                    Assert.False(Ui.Find<Button>(f, "addProductButton").Enabled);
                    Assert.False(Ui.Find<Button>(f, "copyProductButton").Enabled);
                    Assert.False(Ui.Find<Button>(f, "addPropertyButton").Enabled);
                    Ui.Select(properties, "propertyname", "Масса нетто");
                    // A mass value is added too, so Отменить has to undo both the deletion and the
                    // value.
                    Ui.Type("Значение свойства Масса нетто", "5");
                    Ui.Find<Button>(f, "addValueButton").PerformClick();
                    Ui.Press(f, "Отменить");
                });
                Assert.Equal(new[] { "Стол", "Стул", "Табурет" }, Products(w));
                // The value table is back at 19 rows, so the added mass is gone as well.
                Assert.Equal(19, w.data.Tables["productpropvalues"].Rows.Count);
                Edit(w, f =>
                {
                    // The reverse case: after a product is added, deleting a property is disabled.
                    AddProduct(f, "Шкаф");
                    Application.RaiseIdle(EventArgs.Empty);
                    Assert.False(Ui.Find<Button>(f, "deletePropertyButton").Enabled);
                    Ui.Press(f, "Отменить");
                });
                Assert.Equal(new[] { "Стол", "Стул", "Табурет" }, Products(w));
                // Both sessions were cancelled, so modified is still false.
                Assert.False(w.modified);
            });
        }

        /// <summary>The products form of the other part, ProductCatalog00Rel.</summary>
        [Fact]
        public void OtherPartsFormAddsCopiesAndLocks()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                Sample.Fill(w);
                DataTable sets = w.data.Tables["propertysets"], values = w.data.Tables["productpropvalues"];
                // These steps run on the form that ProductCatalog00Rel.ProductForm's ShowDialog
                // opens below, not on a form opened from the menu.
                Ui.WhenOpen(Title, f =>
                {
                    var products = Ui.Find<DataGridView>(f, "productGrid");
                    var properties = Ui.Find<DataGridView>(f, "propertyGrid");
                    Application.RaiseIdle(EventArgs.Empty);
                    // With no change made yet, deleting is enabled.
                    Assert.True(Ui.Find<Button>(f, "deleteProductButton").Enabled);
                    Assert.NotNull(Ui.Find<DataGridView>(f, "valueGrid").Columns["stringvalue"]);
                    // After a descending sort, Стул is selected and copied as Стул 2. The checks
                    // below prove that the copy came from Стул and not from the row at Стул's
                    // unsorted position.
                    products.Sort(products.Columns["denomination"], System.ComponentModel.ListSortDirection.Descending);
                    Ui.Select(products, "denomination", "Стул");
                    Ui.Type("Наименование нового продукта", "Стул 2");
                    Ui.Find<Button>(f, "copyProductButton").PerformClick(); // a cell selected, not its row
                    // Selecting Стул again is expected to bring up an Ошибка box, which is closed
                    // with OK.
                    Ui.Select(products, "denomination", "Стул");
                    Ui.Press("Ошибка", "OK");
                    // семь is not a number, so Масса брутто is added with no value. Property id 4
                    // is then selected and gets 7.
                    AddProperty(f, "Масса брутто", () => Ui.Type("Значение свойства Масса брутто", "семь"));
                    Ui.Select(properties, "propertyid", 4); // Масса брутто
                    Ui.Type("Значение свойства Масса брутто", "7");
                    Ui.Find<Button>(f, "addValueButton").PerformClick();
                    AddProduct(f, "Шкаф");
                    Application.RaiseIdle(EventArgs.Empty);
                    Assert.False(Ui.Find<Button>(f, "deleteProductButton").Enabled); // adding locks deleting
                    Ui.Press(f, "Принять");
                });
                new ProductCatalog00Rel.ProductForm(w).ShowDialog();
                int copy = (int)w.data.Tables["productsets"].Select("denomination='Стул 2'").Single()["id"];
                // The copy has six property sets, and its name value is the new name.
                Assert.Equal(6, sets.Select("productset=" + copy).Length);
                Assert.Equal("Стул 2", values.Select("productset=" + copy + " AND propertyid=0").Single()["stringvalue"]);
                // Масса брутто went to productset 1, Стул, even though the list was sorted.
                Assert.Equal(1, sets.Select("productset=1 AND propertyid=4").Single()["productset"]); // to Стул of the sorted list
                Assert.Equal(7m, values.Select("propertyid=4").Single()["decvalue"]);
                int added = (int)w.data.Tables["productsets"].Select("denomination='Шкаф'").Single()["id"];
                // The added Шкаф gets exactly one name property set.
                Assert.Single(sets.Select("productset=" + added + " AND propertyid=0"));
            });
        }
    }
}
