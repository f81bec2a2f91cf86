/*
 * Fills derived display text in data: the typedenom column of each stdproperties row and the
 * denomination column of each productsets row, both computed from other tables. The results
 * reflect only the rows present at the time of the call, so MergeWithFile calls both after it adds
 * rows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;

namespace PCClass
{
    public partial class MainForm : Form
    {
        internal void FillPropertyTypeDenominations()
        {
            foreach (DataRow i in data.Tables["stdproperties"].Select()) // deleted rows left out
                switch ((PropertyType)i["type"])
                {
                    case PropertyType.Text:
                        i["typedenom"] = "текст";
                        break;
                    case PropertyType.Number:
                        {
                            // Only Number properties need lookups. subtype is a unit uid, the unit
                            // row gives a quantity id, and the text is the quantity's
                            // denomination, a comma, then the unit's ruConditionalSymbol. A
                            // missing unit or quantity gives the fixed unknown text, and types not
                            // listed leave typedenom unchanged.
                            DataRow[] drs = data.Tables["units"].Select("uid='" + (Guid)i["subtype"] + "'");
                            if (drs.Length == 0) 
                                i["typedenom"] = "неизвестная величина/ед.измер.";
                            else
                            {
                                DataRow[] drs2 = data.Tables["quantities"].Select("id=" + (int)drs[0]["quantity"]);
                                if (drs2.Length == 0)
                                    i["typedenom"] = "неизвестная величина/ед.измер.";
                                else
                                    i["typedenom"] = (string)drs2[0]["denomination"] + ", " + (string)drs[0]["ruConditionalSymbol"];
                            }
                        }
                        break;
                    case PropertyType.Check:
                        i["typedenom"] = "галочка";
                        break;
                    case PropertyType.File:
                        i["typedenom"] = "файл/папка/URL";
                        break;
                    case PropertyType.Classification:
                        i["typedenom"] = "классификация";
                        break;
                    case PropertyType.Agent:
                        i["typedenom"] = "организация/человек";
                        break;
                }
        }
        internal void FillProductDenominations()
        {
            foreach (DataRow i in data.Tables["productsets"].Rows)
            {
                // A product's name is the stringvalue of its value row for property id 0. With
                // several such rows the first one found wins, and with none a fixed placeholder is
                // used.
                DataRow[] drs = data.Tables["productpropvalues"].Select("productset=" + (int)i["id"] + " AND propertyid=" + 0);
                i["denomination"] =  drs.Length == 0 ? "нет наименования" : drs[0]["stringvalue"];
            }
        }
    }
}
