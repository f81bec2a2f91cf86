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
        const string Title = "Продукты и их свойства";

        static void Edit(UserControl2 w, Action<Form> steps)
        {
            Ui.WhenOpen(Title, steps);
            Ui.Click(w, "Редактор", Title);
        }

        static void AddProduct(Form f, string name)
        {
            Ui.Type("Наименование нового продукта", name);
            Ui.Find<Button>(f, "addProductButton").PerformClick();
        }

        static string[] Products(UserControl2 w)
        {
            return w.data.Tables["productsets"].Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).Select(r => (string)r["denomination"]).ToArray();
        }

        [Fact]
        public void AddCopyAndAcceptProducts()
        {
            Ui.Run(() =>
            {
                var w = Ui.MainWindow();
                w.modified = false;
                Edit(w, f =>
                {
                    AddProduct(f, "Шкаф");
                    AddProduct(f, "Полка");
                    var products = Ui.Find<DataGridView>(f, "productGrid");
                    Ui.Select(products, "denomination", "Шкаф");
                    Ui.Pick("Добавление свойства", "Масса нетто");
                    Ui.Type("Значение свойства Масса нетто", "12");
                    Ui.Find<Button>(f, "addPropertyButton").PerformClick();
                    Ui.Type("Наименование нового продукта", "Шкаф 2");
                    Ui.Find<Button>(f, "copyProductButton").PerformClick();
                    Application.RaiseIdle(EventArgs.Empty);
                    Assert.False(Ui.Find<Button>(f, "deleteProductButton").Enabled);
                    Ui.Press(f, "Принять");
                });
                Assert.True(w.modified);
                Assert.Equal(new[] { "Шкаф", "Полка", "Шкаф 2" }, Products(w));
                var values = w.data.Tables["productpropvalues"];
                Assert.Equal(new object[] { "Шкаф", 12m }, values.Select("productset=0").Select(r => r["propertyid"].Equals(0) ? r["stringvalue"] : r["decvalue"]));
                Assert.Equal(new object[] { "Шкаф 2", 12m }, values.Select("productset=2").Select(r => r["propertyid"].Equals(0) ? r["stringvalue"] : r["decvalue"]));
                Assert.Equal(2, w.data.Tables["propertysets"].Select("productset=2").Length);
                Assert.Equal(3, Ui.Find<DataGridView>(w, "mainGrid").Rows.Count);
            });
        }
    }
}
