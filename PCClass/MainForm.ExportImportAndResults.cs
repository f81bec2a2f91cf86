/*
 * Moves catalog data between the in-memory DataSet data and other DataSets, and builds the main
 * grid. Export clones data's schema and copies the visible properties with the units, quantities
 * and classification subtrees they need. Unless only properties are asked for, it then copies the
 * products in exportProds with their values, renaming file paths under a target folder.
 * MergeWithFile goes the other way: it matches rows by uid, remaps integer ids, then refreshes
 * display names and accepts changes. GetResultTable turns the filter table into Select conditions,
 * flattens each product's values into rows through Combine, and rebinds mainGrid. visibleProps and
 * exportProds steer both Export and GetResultTable.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.IO;

namespace PCClass
{
    public sealed partial class MainForm : Form
    {
        /// <summary>
        /// Returns a new DataSet in data's schema holding only what the visible properties need
        /// and, when justProperties is false, the products in exportProds. When folder is null,
        /// file and folder paths are copied unchanged. Otherwise each path that exists on disk is
        /// given a free name under folder, in the copied row only.
        /// </summary>
        private DataSet Export(bool justProperties,string folder)
        {
            // Turning off AutoIncrement and ReadOnly on each table's first column lets Copy write
            // the source values unchanged. References between copied rows, such as a unit's
            // quantity or a value's productset, therefore keep matching.
            DataSet res = data.Clone();
            foreach(DataTable i in res.Tables) i.Columns[0].AutoIncrement = i.Columns[0].ReadOnly = false;
            
            foreach (DataRow i in data.Tables["stdproperties"].Rows)
                if (visibleProps.Contains((int)i["id"]))
                {
                    Copy(i, res.Tables["stdproperties"]);
                    PropertyType t = (PropertyType)i["type"];
                    switch (t)
                    {
                        case PropertyType.Number:
                            {
                                // A unit already copied for an earlier property is skipped.
                                // Otherwise its quantity is added first if res lacks it, then the
                                // unit itself. A subtype with no unit row in data makes the [0]
                                // index throw.
                                DataRow[] drs = res.Tables["units"].Select("uid='" + (Guid)i["subtype"] + "'");
                                if(drs.Length==0)
                                {
                                    drs = res.Tables["quantities"].Select("id=" +
                                        (int)data.Tables["units"].Select("uid='" + (Guid)i["subtype"] + "'")[0]["quantity"]);
                                    if(drs.Length == 0) 
                                        Copy(data.Tables["quantities"].Select("id=" +
                                            (int)data.Tables["units"].Select("uid='" + (Guid)i["subtype"] + "'")[0]["quantity"])[0],
                                        res.Tables["quantities"]);
                                    Copy(data.Tables["units"].Select("uid='" + (Guid)i["subtype"] + "'")[0],
                                    res.Tables["units"]);
                                }
                            }
                            break;
                        case PropertyType.Classification:
                            {
                                DataRow[] drs = res.Tables["partorder"].Select("parentid='" + (Guid)i["subtype"] + "'"); // the root has no row: its classes
                                // Children already present in res mean the tree was copied for an
                                // earlier property with the same root, so the walk is skipped.
                                if (drs.Length == 0)
                                {
                                    // This is a breadth-first walk. stage2 holds the uids of one
                                    // level; each pass copies all their children and gathers the
                                    // children's uids in stage1 for the next pass, stopping at a
                                    // level with no children. For root R with children A and B,
                                    // where A has child C: pass one copies A and B, pass two
                                    // copies C, and pass three finds nothing.
                                    List<Guid> stage1 = new List<Guid>();
                                    List<Guid> stage2 = new List<Guid>();

                                    stage2.Add((Guid)i["subtype"]);

                                    do
                                    {
                                        foreach (Guid j in stage2)
                                        {
                                            foreach (DataRow k in data.Tables["partorder"].Select("parentid='" + j + "'"))
                                            {
                                                Copy(k, res.Tables["partorder"]);
                                                stage1.Add((Guid)k["uid"]); 
                                            }
                                        }
                                        stage2 = stage1;
                                        stage1 = new List<Guid>();
                                    } while (stage2.Count != 0);
                                }
                            }
                            break;
                    }
                }

            // With justProperties, the result carries definitions and lookup rows but no
            // productsets, propertysets or values.
            if (justProperties) return res;
            Func<string, bool> given = name => res.Tables["productpropvalues"].Rows.Cast<DataRow>().Any(r => name.Equals(r["stringvalue"])); // a name an earlier value took

            // props becomes a comma-led id list such as ",3,7", and Substring(1) strips the first
            // comma for the IN clause. With no visible properties, no propertysets are selected at
            // all.
            string props = "";
            foreach (int i in visibleProps) props += ","+i;
            foreach (int i in exportProds)
            {
                // Each id in exportProds must exist in productsets, or the [0] index throws.
                Copy(data.Tables["productsets"].Select("id="+i)[0],res.Tables["productsets"]);
                DataRow[] ps = props == "" ? new DataRow[0] : data.Tables["propertysets"].Select("productset=" + i + " AND propertyid IN (" + props.Substring(1) + ")");
                for (int j = 0; j < ps.Length; j++)
                {
                    DataRow p = ps[j];
                    Copy(p, res.Tables["propertysets"]);
                    DataRow[] pvs = data.Tables["productpropvalues"].Select("productset="+i+" AND propertyid="+(int)p["propertyid"]);
                    for (int k = 0; k < pvs.Length; k++)
                    {
                        DataRow pv = pvs[k];
                        // The type is read from data's stdproperties row for the value's property,
                        // once per value.
                        switch ((PropertyType)data.Tables["stdproperties"].Select("id=" + (int)p["propertyid"])[0]["type"])
                        {
                            case PropertyType.Agent:
                                // An agent is copied only once, on the first value that refers to
                                // it.
                                if (res.Tables["agents"].Select("uid='" + (Guid)pv["refvalue"]+"'").Length == 0)
                                    Copy(data.Tables["agents"].Select("uid='" + (Guid)pv["refvalue"] + "'")[0], res.Tables["agents"]);
                                break;
                           
                            case PropertyType.File:
                                // A null folder, a null path, or a path that exists neither as a
                                // file nor as a folder breaks out to the plain copy below, keeping
                                // the path as it is.
                                if (folder != null && !(pv["stringvalue"] is System.DBNull))
                                    if (System.IO.File.Exists(pv["stringvalue"] as String))
                                    {
                                        // Counter a appends a bracketed suffix until the name is
                                        // free both on disk and among paths already given to
                                        // exported values. With folder "out" and file "a.txt", the
                                        // first try is "out/a.txt"; if that is taken, a=1 gives
                                        // "out/a[1].txt". A name with no extension gets the suffix
                                        // at the end, as "out/a[1]".
                                        int a = 0;
                                        FileInfo fi = new FileInfo((String)pv["stringvalue"]);
                                        if (fi.Extension == "")
                                        {
                                            // Each renamed path shows two modal message boxes, one
                                            // with the old name parts and one with the new path,
                                            // so the export waits on the user for each value.
                                            System.Windows.Forms.MessageBox.Show("Old: " + fi.Name);
                                            String b;
                                            do
                                            {
                                                b = folder + Path.DirectorySeparatorChar +
                                                    fi.Name + (a == 0 ? "" : "[" + a + "]");
                                                a++;
                                            }
                                            while (System.IO.File.Exists(b) || given(b));
                                            System.Windows.Forms.MessageBox.Show("New: " + b);
                                            // Copy returns the added row, so the path is rewritten
                                            // in res only and data keeps the source path.
                                            Copy(pv, res.Tables["productpropvalues"])["stringvalue"] = b;
                                        }
                                        else
                                        {
                                            System.Windows.Forms.MessageBox.Show("Old: " + fi.Name.Substring(0, fi.Name.LastIndexOf('.'))+"\nOld: "+fi.Extension);
                                            String b;
                                            do
                                            {
                                                b = folder + Path.DirectorySeparatorChar + fi.Name.Substring(0, fi.Name.LastIndexOf('.')) +
                                                    (a == 0 ? "" : "[" + a + "]") + fi.Extension;
                                                a++;
                                            }
                                            while (System.IO.File.Exists(b) || given(b));
                                            System.Windows.Forms.MessageBox.Show("New: " + b);
                                            Copy(pv, res.Tables["productpropvalues"])["stringvalue"] = b;
                                        }
                                        // continue skips the plain copy below, which would add the
                                        // same value a second time with its source path.
                                        continue;
                                    }
                                    else if (System.IO.Directory.Exists(pv["stringvalue"] as String))
                                    {
                                        int a = 0;
                                        // DirectoryInfo.Extension is the text from the last dot of
                                        // the folder name, so a folder named "v1.2" is split like
                                        // a file name and becomes "v1[1].2" when "v1.2" is taken.
                                        DirectoryInfo fi = new DirectoryInfo((String)pv["stringvalue"]);
                                        if (fi.Extension == "")
                                        {
                                            System.Windows.Forms.MessageBox.Show("Old: " + fi.Name);
                                            String b;
                                            do
                                            {
                                                b = folder + Path.DirectorySeparatorChar +
                                                    fi.Name + (a == 0 ? "" : "[" + a + "]");
                                                a++;
                                            }
                                            while (System.IO.Directory.Exists(b) || given(b));
                                            System.Windows.Forms.MessageBox.Show("New: " + b);
                                            Copy(pv, res.Tables["productpropvalues"])["stringvalue"] = b;
                                        }
                                        else
                                        {
                                            System.Windows.Forms.MessageBox.Show("Old: " + fi.Name.Substring(0, fi.Name.LastIndexOf('.')) + "\nOld: " + fi.Extension);
                                            String b;
                                            do
                                            {
                                                b = folder + Path.DirectorySeparatorChar + fi.Name.Substring(0, fi.Name.LastIndexOf('.')) +
                                                    (a == 0 ? "" : "[" + a + "]") + fi.Extension;
                                                a++;
                                            }
                                            while (System.IO.Directory.Exists(b) || given(b));
                                            System.Windows.Forms.MessageBox.Show("New: " + b);
                                            Copy(pv, res.Tables["productpropvalues"])["stringvalue"] = b;
                                        }
                                        continue;
                                    }
                                break;
                        }
                            
                        // Values of every other type, and file values that were not renamed, are
                        // copied unchanged.
                        Copy(pv,res.Tables["productpropvalues"]);
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Adds the rows of filedata, a DataSet in data's schema, to data, skipping rows whose uid
        /// data already has. Tables are merged in dependency order because later tables refer to
        /// earlier ones by integer id, and those ids differ between the two sets. quantityIds,
        /// unitIds, propertyIds and productsetIds map each file id to the local id of the new or
        /// matched row.
        /// </summary>
        private void MergeWithFile(DataSet filedata)
        {
            Dictionary<int, int> quantityIds = new Dictionary<int, int>();
            Dictionary<int, int> unitIds = new Dictionary<int, int>();
            foreach (DataRow i in filedata.Tables["agents"].Rows)
            {
                // Agents are matched and referenced by uid only, so they need no id map. An agent
                // that already exists keeps its local fields.
                DataRow[] drs = data.Tables["agents"].Select("uid='" + (Guid)i["uid"] + "'");
                if (drs.Length == 0)
                {
                    DataRow dr = data.Tables["agents"].NewRow();
                    dr["uid"] = i["uid"];
                    dr["denomination"] = i["denomination"];
                    dr["website"] = i["website"];
                    dr["email"] = i["email"];
                    dr["telephone"] = i["telephone"];
                    data.Tables["agents"].Rows.Add(dr);
                }
            }
            foreach (DataRow i in filedata.Tables["quantities"].Rows)
            {
                DataRow[] drs = data.Tables["quantities"].Select("uid='" + (Guid)i["uid"] + "'");
                if (drs.Length == 0)
                {
                    DataRow dr = data.Tables["quantities"].NewRow();
                    dr["uid"] = i["uid"];
                    dr["denomination"] = i["denomination"];
                    data.Tables["quantities"].Rows.Add(dr);
                    // The map records the id the new row received in data. Dictionary.Add throws
                    // if the file repeats an id.
                    quantityIds.Add((int)i["id"], (int)dr["id"]);
                }
                else
                    quantityIds.Add((int)i["id"], (int)drs[0]["id"]);
            }
            foreach (DataRow i in filedata.Tables["units"].Rows)
            {
                DataRow[] drs = data.Tables["units"].Select("uid='" + (Guid)i["uid"] + "'");
                if (drs.Length == 0)
                {
                    DataRow dr = data.Tables["units"].NewRow();
                    dr["uid"] = i["uid"];
                    // A unit's quantity is translated through quantityIds, which is why quantities
                    // are merged first. A quantity id that the file does not contain makes this
                    // lookup throw.
                    dr["quantity"] = quantityIds[(int)i["quantity"]];
                    dr["times"] = i["times"];
                    dr["denomination"] = i["denomination"];
                    dr["ruConditionalSymbol"] = i["ruConditionalSymbol"];
                    dr["conditionalSymbol"] = i["conditionalSymbol"];
                    data.Tables["units"].Rows.Add(dr);
                    unitIds.Add((int)i["id"], (int)dr["id"]);
                }
                else
                    unitIds.Add((int)i["id"], (int)drs[0]["id"]);
            }
            // Classification nodes link to each other by parentid guid, so they are copied as they
            // are, without remapping.
            foreach (DataRow i in filedata.Tables["partorder"].Rows)
                if (data.Tables["partorder"].Select("uid='" + (Guid)i["uid"] + "'").Length == 0)
                {
                    DataRow dr = data.Tables["partorder"].NewRow();
                    dr["denomination"] = i["denomination"];
                    dr["uid"] = i["uid"];
                    dr["parentid"] = i["parentid"];
                    data.Tables["partorder"].Rows.Add(dr);
                }
            {
                Dictionary<int, int> propertyIds = new Dictionary<int, int>();
                {
                    Dictionary<int, int> productsetIds = new Dictionary<int, int>();
                    foreach (DataRow i in filedata.Tables["stdproperties"].Rows)
                    {
                        DataRow[] drs = data.Tables["stdproperties"].Select("uid='" + (Guid)i["uid"] + "'");
                        if (drs.Length == 0)
                        {
                            DataRow dr = data.Tables["stdproperties"].NewRow();
                            dr["uid"] = i["uid"];
                            dr["denomination"] = i["denomination"];
                            dr["comment"] = i["comment"];
                            dr["type"] = i["type"];
                            // Every type copies subtype unchanged, so a Number property still
                            // names its unit by uid and a Classification property its root node by
                            // uid.
                            switch ((PropertyType)i["type"])
                            {
                                case PropertyType.Agent:
                                    dr["subtype"] = i["subtype"];
                                    break;
                                case PropertyType.Classification:
                                    dr["subtype"] = i["subtype"];
                                    break;
                                case PropertyType.File:
                                    dr["subtype"] = i["subtype"];
                                    break;
                                case PropertyType.Text:
                                case PropertyType.Number:
                                case PropertyType.Check:
                                    dr["subtype"] = i["subtype"];
                                    break;
                            }
                            data.Tables["stdproperties"].Rows.Add(dr);
                            propertyIds.Add((int)i["id"], (int)dr["id"]);
                        }
                        else
                            propertyIds.Add((int)i["id"], (int)drs[0]["id"]);
                    }
                    {
                        foreach (DataRow i in filedata.Tables["productsets"].Rows)
                        {
                            DataRow[] drs = data.Tables["productsets"].Select("uid='" + (Guid)i["uid"] + "'");
                            if (drs.Length == 0)
                            {
                                DataRow dr = data.Tables["productsets"].NewRow();
                                dr["uid"] = i["uid"];
                                dr["denomination"] = i["denomination"];
                                data.Tables["productsets"].Rows.Add(dr);
                                productsetIds.Add((int)i["id"], (int)dr["id"]);
                            }
                            else
                                productsetIds.Add((int)i["id"], (int)drs[0]["id"]);
                        }
                        // Property links are deduplicated on the remapped pair of propertyid and
                        // productset. Both file ids must be present in the maps, or the lookup
                        // throws.
                        foreach (DataRow i in filedata.Tables["propertysets"].Rows)
                        {
                            DataRow[] drs = data.Tables["propertysets"].Select("propertyid=" + propertyIds[(int)i["propertyid"]] +
                                " AND productset=" + productsetIds[(int)i["productset"]]);
                            if (drs.Length == 0)
                            {
                                DataRow dr = data.Tables["propertysets"].NewRow();
                                dr["propertyid"] = propertyIds[(int)i["propertyid"]];
                                dr["productset"] = productsetIds[(int)i["productset"]];
                                data.Tables["propertysets"].Rows.Add(dr);
                            }
                        }
                        // A value is added only when no local value for the same property and
                        // product matches it. How it matches depends on the property type, read
                        // from data through the remapped id.
                        foreach (DataRow i in filedata.Tables["productpropvalues"].Rows)
                        {
                            PropertyType pt = (PropertyType)data.Tables["stdproperties"]
                                .Select("id=" + propertyIds[(int)i["propertyid"]])[0]["type"];
                            switch (pt)
                            {
                                case PropertyType.Agent:
                                    {
                                        // For Agent values only refvalue is compared, and only
                                        // when it is a Guid. A null refvalue therefore matches any
                                        // existing value of that pair.
                                        DataRow[] drs = data.Tables["productpropvalues"].Select("propertyid=" + propertyIds[(int)i["propertyid"]] +
                                            " AND productset=" + productsetIds[(int)i["productset"]] + (i["refvalue"] is Guid ? " AND refvalue='" + i["refvalue"] + "'" : ""));
                                        if (drs.Length == 0)
                                        {
                                            DataRow dr = data.Tables["productpropvalues"].NewRow();
                                            dr["propertyid"] = propertyIds[(int)i["propertyid"]];
                                            dr["productset"] = productsetIds[(int)i["productset"]];
                                            dr["decvalue"] = i["decvalue"];
                                            dr["stringvalue"] = i["stringvalue"];
                                            dr["boolvalue"] = i["boolvalue"];
                                            dr["refvalue"] = i["refvalue"];
                                            data.Tables["productpropvalues"].Rows.Add(dr);
                                        }
                                    }
                                    break;
                                case PropertyType.Classification:
                                    {
                                        DataRow[] drs = data.Tables["productpropvalues"].Select("propertyid=" + propertyIds[(int)i["propertyid"]] +
                                            " AND productset=" + productsetIds[(int)i["productset"]] + (i["refvalue"] is Guid ? " AND refvalue='" + (Guid)i["refvalue"] + "'" : ""));
                                        if (drs.Length == 0)
                                        {
                                            DataRow dr = data.Tables["productpropvalues"].NewRow();
                                            dr["propertyid"] = propertyIds[(int)i["propertyid"]];
                                            dr["productset"] = productsetIds[(int)i["productset"]];
                                            dr["decvalue"] = i["decvalue"];
                                            dr["stringvalue"] = i["stringvalue"];
                                            dr["boolvalue"] = i["boolvalue"];
                                            dr["refvalue"] = i["refvalue"];
                                            data.Tables["productpropvalues"].Rows.Add(dr);
                                        }
                                    }
                                    break;
                                case PropertyType.Number:
                                    {
                                        // ToString uses the current culture, which may write a
                                        // decimal comma, while Select expressions need a dot, so
                                        // 2,5 becomes 2.5. A null decvalue matches any existing
                                        // value of the pair.
                                        DataRow[] drs = data.Tables["productpropvalues"].Select("propertyid=" + propertyIds[(int)i["propertyid"]] +
                                            " AND productset=" + productsetIds[(int)i["productset"]] + (i["decvalue"] is Decimal ? " AND decvalue=" + ((Decimal)i["decvalue"]).ToString().Replace(',', '.') : ""));
                                        if (drs.Length == 0)
                                        {
                                            DataRow dr = data.Tables["productpropvalues"].NewRow();
                                            dr["propertyid"] = propertyIds[(int)i["propertyid"]];
                                            dr["productset"] = productsetIds[(int)i["productset"]];
                                            dr["decvalue"] = i["decvalue"];
                                            dr["stringvalue"] = i["stringvalue"];
                                            dr["boolvalue"] = i["boolvalue"];
                                            dr["refvalue"] = i["refvalue"];
                                            data.Tables["productpropvalues"].Rows.Add(dr);
                                        }
                                    }
                                    break;
                                case PropertyType.Text:
                                case PropertyType.File:
                                case PropertyType.Check:
                                    {
                                        // Each non-null column of the file row adds one condition:
                                        // strings with their quotes doubled, decimals with a dot,
                                        // and booleans as the column or its negation. A value is
                                        // therefore skipped only when an existing row matches on
                                        // all of its set fields.
                                        DataRow[] drs = data.Tables["productpropvalues"].Select("propertyid=" + propertyIds[(int)i["propertyid"]] +
                                            " AND productset=" + productsetIds[(int)i["productset"]] +
                                            (i["stringvalue"] is String ? " AND stringvalue='" + ((String)i["stringvalue"]).Replace("'", "''") + "'" : "") +
                                            (i["decvalue"] is Decimal ? " AND decvalue=" + ((Decimal)i["decvalue"]).ToString().Replace(',', '.') : "") +
                                            (i["boolvalue"] is Boolean ? ((Boolean)i["boolvalue"] ? " AND boolvalue" : " AND (NOT boolvalue)") : "") +
                                            (i["refvalue"] is Int32 ? " AND refvalue=" + (Int32)i["refvalue"] : ""));
                                        if (drs.Length == 0)
                                        {
                                            DataRow dr = data.Tables["productpropvalues"].NewRow();
                                            dr["propertyid"] = propertyIds[(int)i["propertyid"]];
                                            dr["productset"] = productsetIds[(int)i["productset"]];
                                            dr["decvalue"] = i["decvalue"];
                                            dr["stringvalue"] = i["stringvalue"];
                                            dr["boolvalue"] = i["boolvalue"];
                                            dr["refvalue"] = i["refvalue"];
                                            data.Tables["productpropvalues"].Rows.Add(dr);
                                        }
                                    }
                                    break;
                            }
                        }
                        // Display columns are recomputed because the new rows were added without
                        // them.
                        FillPropertyTypeDenominations();
                        FillProductDenominations();

                        // AcceptChanges marks every merged row as unchanged, so the merge itself
                        // does not show up as pending edits.
                        data.Tables["agents"].AcceptChanges();
                        data.Tables["quantities"].AcceptChanges();
                        data.Tables["units"].AcceptChanges();
                        data.Tables["partorder"].AcceptChanges();
                        data.Tables["stdproperties"].AcceptChanges();
                        data.Tables["productsets"].AcceptChanges();
                        data.Tables["propertysets"].AcceptChanges();
                        data.Tables["productpropvalues"].AcceptChanges();
                    }
                }
            }
        }
        /// <summary>
        /// Copies r into a new row of t by column position and returns the added row. r's table and
        /// t must have the same column order and types, as data and its Clone do.
        /// </summary>
        private DataRow Copy(DataRow r, DataTable t)
        {
            DataRow tr = t.NewRow();
            for (int i = 0; i < r.ItemArray.Length; i++)
                tr[i] = r[i];
            t.Rows.Add(tr);
            return tr;
        }

        /// <summary>
        /// Возвращает новый, какбы "плоский" набор свойств
        /// для отображения в grid'e
        /// </summary>
        private void GetResultTable()
        {
            blockMainGridCellValueChanged = true;
            DataTable filter = data.Tables["filter"];
            // extraConditions maps a property id to a suffix starting with " AND ", which is
            // appended to that property's value query below. A property with no usable filter rows
            // has no entry and is not filtered.
            Dictionary<int/*pid*/, String> extraConditions = new Dictionary<int /*pid*/,string>();

            foreach (DataRow i in data.Tables["stdproperties"].Rows)
            {
                PropertyType t = (PropertyType)i["type"];
                String strg = "";
                switch (t)
                {
                    case PropertyType.Number:
                        // Filter rows of one property are ORed together, each giving a closed
                        // range or a one-sided bound with a dot as the decimal point. lvalue 1.5
                        // and rvalue 3 give "(1.5<=decvalue AND decvalue<=3)", and Substring(3)
                        // drops the leading " OR".
                        foreach (DataRow j in filter.Select("propertyid=" + (int)i["id"]))
                        {
                            if (j["lvalue"] is decimal && j["rvalue"] is decimal)
                                strg += " OR (" + ((decimal)j["lvalue"]).ToString().Replace(',', '.') +
                                    "<=decvalue AND decvalue<="+ ((decimal)j["rvalue"]).ToString().Replace(',', '.') +")";
                            else
                                if (j["lvalue"] is decimal)
                                    strg += " OR " + ((decimal)j["lvalue"]).ToString().Replace(',', '.') + "<=decvalue";
                                else
                                    if (j["rvalue"] is decimal)
                                        strg += " OR decvalue<=" + ((decimal)j["rvalue"]).ToString().Replace(',', '.');
                        }
                        if (strg != "")
                            extraConditions.Add((int)i["id"], " AND (" + strg.Substring(3) + ")");
                        break;
                    case PropertyType.Text:
                        // Each filter string becomes a contains match, with ' [ * and % escaped so
                        // they match literally. "a*b" becomes stringvalue LIKE '*a[*]b*'.
                        foreach (DataRow j in filter.Select("propertyid=" + (int)i["id"]))
                            if (j["stringvalue"] is String)
                                strg += " OR stringvalue LIKE '*" + ((String)j["stringvalue"]).Replace("'", "''").Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]") + "*'";
                        if (strg != "")
                            extraConditions.Add((int)i["id"], " AND (" + strg.Substring(3) + ")");
                        break;
                    case PropertyType.Classification:
                        // Only the first filter row is read, and its stringvalue is inserted
                        // verbatim. It must therefore already be a comma list of quoted values to
                        // compare against refvalue converted to text. An empty string means no
                        // filter.
                        DataRow[] drs = filter.Select("propertyid=" + (int)i["id"]);
                        if (drs.Length != 0 && ((String)drs[0]["stringvalue"]) != "")
                            extraConditions.Add((int)i["id"], " AND (CONVERT(refvalue,'System.String') IN (" + ((String)drs[0]["stringvalue"]) + "))");
                        break;
                    case PropertyType.Agent:
                        DataRow[] drs0 = filter.Select("propertyid=" + (int)i["id"]);
                        if (drs0.Length != 0 && ((String)drs0[0]["stringvalue"]) != "")
                            extraConditions.Add((int)i["id"], " AND (CONVERT(refvalue,'System.String') IN (" + ((String)drs0[0]["stringvalue"]) + "))");
                        break;
                    case PropertyType.Check:
                        // True and false filter rows together give a condition that keeps both
                        // values. Rows with a null boolvalue add nothing.
                        Boolean alltrue = false, allfalse = false;
                        foreach (DataRow j in filter.Select("propertyid=" + (int)i["id"]))
                            if (j["boolvalue"] is Boolean)
                            { if ((Boolean)j["boolvalue"]) alltrue = true; else allfalse = true; }
                        if (alltrue && allfalse)
                            extraConditions.Add((int)i["id"], " AND (boolvalue OR NOT boolvalue)");
                        else if (alltrue)
                            extraConditions.Add((int)i["id"], " AND boolvalue ");
                        else if (allfalse)
                            extraConditions.Add((int)i["id"], " AND NOT boolvalue ");
                        break;
                }
            }
            {
                // result has an int id column plus one column per visible property, named by its
                // uid and typed by the property type. File properties, and any other type that
                // falls to the default branch, get a string column whose position is kept in
                // indices.
                DataTable result = new DataTable();
                result.Columns.Add("id", typeof(int));

                List<int> indices = new List<int>();
                // xi tracks the grid position each column will take. The grid keeps its first
                // column and id lands at position 1, so the first property column is at 2.
                int xi = 2;
                foreach (DataRow i in data.Tables["stdproperties"].Rows)
                    if (visibleProps.Contains((int)i["id"]))
                    {
                        Type t;
                        switch ((PropertyType)i["type"])
                        {
                            case PropertyType.Text:
                            case PropertyType.Classification:
                            case PropertyType.Agent:
                                t = typeof(string);
                                break;
                            case PropertyType.Number:
                                t = typeof(decimal);
                                break;
                            case PropertyType.Check:
                                t = typeof(Boolean);
                                break;
                            default:
                                t = typeof(Image);
                                break;
                        }
                        if (t == typeof(Image))
                        {
                            result.Columns.Add(i["uid"].ToString(), typeof(string));
                            indices.Add(xi);
                        }
                        else
                            result.Columns.Add(i["uid"].ToString(), t);
                        xi++;
                    }
                // Each product becomes zero or more result rows.
                foreach (DataRow i in data.Tables["productsets"].Rows)
                {
                    int productset = (int)i["id"];
                    List<List<string>> propNames = new List<List<string>>();
                    List<List<object>> propVals = new List<List<object>>();
                    bool skip = false;
                    // A product lacking a propertysets link to any property in obligatoryProps is
                    // left out.
                    foreach (int p in obligatoryProps)
                        if (data.Tables["propertysets"].Select("productset=" + productset + " AND propertyid=" +
                           p).Length == 0)
                        {
                            skip = true; //Skip "productset"
                            break;
                        }
                    if (skip) continue;
                    // For each property linked to the product, one list of uids and one list of
                    // values are added. They hold every value that passes that property's extra
                    // condition and grow in step, index by index.
                    foreach (DataRow j in data.Tables["propertysets"].Rows)
                        if ((int)j["productset"] == productset)
                        {
                            int pid = (int)j["propertyid"];
                            propNames.Add(new List<string>());
                            propVals.Add(new List<object>());
                            String uid = CellValue<Guid>(data.Tables["stdproperties"],
                                (int)j["propertyid"], "uid").ToString();

                            switch ((PropertyType)CellValue<int>(data.Tables["stdproperties"],
                                (int)j["propertyid"], "type"))
                            {
                                case PropertyType.Number:
                                    foreach (DataRow k in data.Tables["productpropvalues"].Select("productset=" + productset + " AND propertyid=" +
                                        pid + (extraConditions.ContainsKey(pid) ? extraConditions[pid] : "")))
                                    {
                                        propNames[propNames.Count - 1].Add(uid);
                                        propVals[propVals.Count - 1].Add(k["decvalue"]);
                                    }
                                    break;
                                case PropertyType.Text:
                                    foreach (DataRow k in data.Tables["productpropvalues"].Select("productset=" + productset + " AND propertyid=" +
                                        pid + (extraConditions.ContainsKey(pid) ? extraConditions[pid] : "")))
                                    {
                                        propNames[propNames.Count - 1].Add(uid);
                                        propVals[propVals.Count - 1].Add(k["stringvalue"]);
                                    }
                                    break;
                                case PropertyType.Check:
                                    foreach (DataRow k in data.Tables["productpropvalues"].Select("productset=" + productset + " AND propertyid=" +
                                        pid + (extraConditions.ContainsKey(pid) ? extraConditions[pid] : "")))
                                    {
                                        propNames[propNames.Count - 1].Add(uid);
                                        propVals[propVals.Count - 1].Add(k["boolvalue"]);
                                    }
                                    break;
                                case PropertyType.Classification:
                                    foreach (DataRow k in data.Tables["productpropvalues"].Select("productset=" + productset + " AND propertyid=" +
                                        pid + (extraConditions.ContainsKey(pid) ? extraConditions[pid] : "")))
                                    {
                                        propNames[propNames.Count - 1].Add(uid);
                                        // A refvalue with no partorder row makes the [0] index
                                        // throw.
                                        propVals[propVals.Count - 1].Add(data.Tables["partorder"].Select("uid='" + k["refvalue"] + "'")[0]["denomination"]);
                                    }
                                    break;
                                case PropertyType.Agent:
                                    // Any exception, such as an agent uid missing from agents,
                                    // silently ends this property's loop. The values already found
                                    // are kept.
                                    try
                                    {
                                        foreach (DataRow k in data.Tables["productpropvalues"].Select("productset=" + productset + " AND propertyid=" +
                                            pid + (extraConditions.ContainsKey(pid) ? extraConditions[pid] : "")))
                                        {
                                            propVals[propVals.Count - 1].Add(data.Tables["agents"].Select("uid='" + k["refvalue"] + "'")[0]["denomination"]);
                                            propNames[propNames.Count - 1].Add(uid); // after the value, which throws for a missing agent
                                        }
                                    }
                                    catch (Exception) { }
                                    break;
                                case PropertyType.File:
                                    // File values get no filter condition, and the break keeps
                                    // only the first value row, so a product shows at most one
                                    // path per File property.
                                    foreach (DataRow k in data.Tables["productpropvalues"].Select("productset=" + productset + " AND propertyid=" +
                                        pid + ""))
                                    {
                                        propNames[propNames.Count - 1].Add(uid);

                                        propVals[propVals.Count - 1].Add((String)k["stringvalue"]);
                                        break;
                                    }
                                    break;
                            }
                        }
                    // Combine starts at the last group and writes one result row per combination.
                    Combine(productset, propNames, propVals, result, new List<String>(), new List<Object>(), propNames.Count);
                }
                // All grid columns but the first are removed. DataSource is set to null before
                // rebinding so the grid generates columns for the new table. Generation is then
                // switched off again before the link columns are inserted.
                while (1 < mainGrid.Columns.Count)
                    mainGrid.Columns.RemoveAt(mainGrid.Columns.Count - 1);
                mainGrid.AutoGenerateColumns = true;
                mainGrid.DataSource = null;
                mainGrid.DataSource = result;
                mainGrid.AutoGenerateColumns = false;

                // Each File column is swapped for a DataGridViewLinkColumn at the same position.
                // The link column is inserted at i and takes the name and string values of the
                // column pushed to i+1, which is then removed. The column count stays the same, so
                // the later positions in indices stay valid.
                foreach (int i in indices)
                {
                    mainGrid.Columns.Insert(i, new DataGridViewLinkColumn());
                    mainGrid.Columns[i].Name = mainGrid.Columns[i + 1].Name;
                    foreach (DataGridViewRow j in mainGrid.Rows)
                        j.Cells[i].Value = j.Cells[i + 1].Value is string ? ((String)j.Cells[i + 1].Value) : "";
                    mainGrid.Columns.RemoveAt(i + 1);
                }
                // Column 1 is the id, shown as "№". Every later column is named by a property uid
                // and gets that property's denomination as its header.
                for (int i = 1; i < mainGrid.Columns.Count; i++)
                {
                    if (i == 1) mainGrid.Columns[i].HeaderText = "№";
                    else
                    {
                        mainGrid.Columns[i].HeaderText = (string)data.Tables["stdproperties"].Select(
                        "uid='" + mainGrid.Columns[i].Name + "'")[0]["denomination"];
                        mainGrid.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                        mainGrid.Columns[i].ReadOnly = true;
                    }
                }
                // Rows whose product is in exportProds get their export cell set again, so the
                // selection survives the rebuild.
                foreach (DataGridViewRow i in mainGrid.Rows)
                    if (i.Cells["id"].Value is int && exportProds.Contains((int)i.Cells["id"].Value))
                        i.Cells["export"].Value = true;
                blockMainGridCellValueChanged = false;
            }
        }
        private void CopyDirectory(string src, string dest)
        {

        }
        /// <summary>
        /// Returns the Tag guids of checked nodes and of all their descendants, checked or not.
        /// Under an unchecked node, only checked descendants and their subtrees count. For
        /// unchecked root A with checked child B, which has child C, the result is B then C.
        /// </summary>
        private List<Guid> CollateChecks(TreeNodeCollection nn, bool all)
        {
            List<Guid> chosenGuids = new List<Guid>();
            foreach (TreeNode n in nn)
            {
                if (all || n.Checked)
                {
                    chosenGuids.Add((Guid)n.Tag);
                    chosenGuids.AddRange(CollateChecks(n.Nodes, true));
                }
                else
                    chosenGuids.AddRange(CollateChecks(n.Nodes, false));
            }
            return chosenGuids;
        }
        /// <summary>
        /// Builds a recursive Cartesian product. A call at nestlevel n tries each value of group
        /// n-1: it pushes the value onto the current lists, recurses to n-1, then pops it. Groups
        /// {1,2} and {x} give rows (1,x) and (2,x). An empty group gives no rows, so a product
        /// drops out if any linked property has no value passing the filter. A product with no
        /// linked properties yields one row holding only its id.
        /// </summary>
        private void Combine(int productset, List<List<String>> propNames, List<List<object>> propVals, DataTable result, 
            List<String> currentPropNames, List<object> currentPropVals, int nestlevel)
        {
            if (nestlevel == 0)
            {
                DataRow drow = result.NewRow();
                result.Rows.Add(drow);

                drow["id"] = productset;
                // Values of hidden properties are collected but skipped here, because result has
                // no column for them.
                for (int i = 0; i < currentPropNames.Count; i++)
                    if (result.Columns.Contains(currentPropNames[i]))
                        drow[currentPropNames[i]] = currentPropVals[i];
                return;
            }
            for (int i = 0; i < propNames[nestlevel - 1].Count; i++)
            {
                currentPropNames.Add(propNames[nestlevel  - 1][i]);
                currentPropVals.Add(propVals[nestlevel  - 1][i]);
                Combine(productset, propNames, propVals, result,
                    currentPropNames, currentPropVals, nestlevel - 1);
                currentPropNames.RemoveAt(currentPropNames.Count - 1);
                currentPropVals.RemoveAt(currentPropVals.Count - 1);
            }
        }
        /// <summary>
        /// Returns col of the first row whose id equals id, or default(T) when none matches. The
        /// cast unboxes, so a DBNull cell or a different stored type throws InvalidCastException.
        /// </summary>
        internal T CellValue<T>(DataTable table, int id, string col)
        {
            foreach (DataRow i in table.Select()) // deleted rows left out
                if ((int)i["id"] == id)
                    return (T)i[col];
            return default(T);
        }
        /// <summary>
        /// Returns col of the first row whose two int key columns equal id1 and id2, or default(T)
        /// when none matches.
        /// </summary>
        internal T CellValue<T>(DataTable table, string idcol1, int id1, string idcol2, int id2, string col)
        {
            foreach (DataRow i in table.Rows)
                if ((int)i[idcol1] == id1 && (int)i[idcol2] == id2)
                    return (T)i[col];
            return default(T);
        }
        /// <summary>
        /// Lazily yields the value rows for one product and property. The table is scanned again on
        /// each enumeration.
        /// </summary>
        IEnumerable<DataRow> PropValues(int productset,int propertyid)
        {
            foreach (DataRow i in data.Tables["productpropvalues"].Rows)
                if((int)i["productset"]==productset && (int)i["propertyid"]==propertyid)
                    yield return i;
        }
        
        /// <summary>
        /// Lazily yields the dictionary's keys. Changing the dictionary during enumeration makes
        /// the next step throw.
        /// </summary>
        IEnumerable<K> NextKey<K,V>(Dictionary<K,V> dict)
        {
            foreach (K i in dict.Keys)
                yield return i;
        }
    }
}
