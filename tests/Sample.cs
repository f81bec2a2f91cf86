/*
 * Fills the main form's DataSet with test records: a two-level classification under a root id that
 * has no row of its own, one agent, three new properties and three products. Fill creates the
 * properties before the products because Product reads the static ids Check, File and Kind and the
 * Vendor guid.
 */
using System;
using System.Data;
using System.IO;
using PCClass;

namespace Tests
{
    /// <summary>
    /// Test data: adds to the open catalogue a check, a file and a classification property, an
    /// organisation, and the products "Стол" and "Стул" with values of every type.
    /// </summary>
    static class Sample
    {
        public const int Name = 0, Mass = 3, Maker = 9;
        /// <summary>
        /// Set by Fill from the ids that the stdproperties table assigns, and zero until then.
        /// </summary>
        public static int Check, File, Kind;
        public static Guid Furniture, Chairs, Vendor;
        public const string NameUid = "066841a1-24ca-4e8b-84cf-34cfb9b0fe82"; // the column of "Наименование" in the result grid

        public static void Fill(MainForm w)
        {
            DataSet d = w.data;
            Guid root = Guid.NewGuid();
            Furniture = Guid.NewGuid(); Chairs = Guid.NewGuid(); Vendor = Guid.NewGuid();
            d.Tables["partorder"].Rows.Add(Furniture, "Мебель", root);
            d.Tables["partorder"].Rows.Add(Chairs, "Стулья", Furniture);
            d.Tables["agents"].Rows.Add(Vendor, "Мебельщик", "http://furniture.test", "a@furniture.test", "123");
            Check = Property(d, "Сертифицирован", PropertyType.Check, null);
            File = Property(d, "Фото", PropertyType.File, null);
            Kind = Property(d, "Категория", PropertyType.Classification, root);
            Product(d, "Стол", 12.5m, true, Furniture, "table.png");
            Product(d, "Стул", 4m, false, Chairs, "chair.png");
            Value(d, Product(d, "Табурет", 2m, false, Chairs, "stool.png"), Mass, 2.5m);
            d.AcceptChanges(); // as a catalogue that was opened
        }

        static int Property(DataSet d, string name, PropertyType type, Guid? subtype)
        {
            // The row is added with a null id, and the int read back is the id the table filled
            // in.
            return (int)d.Tables["stdproperties"].Rows.Add(null, Guid.NewGuid(), name, (int)type, subtype, null, "тест")["id"];
        }

        static int Product(DataSet d, string name, decimal mass, bool check, Guid kind, string picture)
        {
            int id = (int)d.Tables["productsets"].Rows.Add(null, Guid.NewGuid(), name)["id"];
            Value(d, id, Name, name);
            Value(d, id, Mass, mass);
            Value(d, id, Check, check);
            Value(d, id, Kind, kind);
            Value(d, id, Maker, Vendor);
            Value(d, id, File, Path.Combine(Path.GetTempPath(), picture));
            return id;
        }

        static void Value(DataSet d, int product, int property, object value)
        {
            // The check keeps a single propertysets row per product and property, so the second
            // Mass value for "Табурет" adds only a value row.
            if (d.Tables["propertysets"].Select("productset=" + product + " AND propertyid=" + property).Length == 0)
                d.Tables["propertysets"].Rows.Add(null, property, product);
            // Each cast yields null unless the value has that type, so only the matching column is
            // filled: 12.5m goes into the decimal column and the other three stay null.
            d.Tables["productpropvalues"].Rows.Add(null, product, property, value as string, value as decimal?, value as bool?, value as Guid?);
        }
    }
}
