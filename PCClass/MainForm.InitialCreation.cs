/*
 * Builds the in-memory DataSet held in the form's data field, fills it with a default catalogue
 * and binds it to the form's grids. CreateDB replaces data with new tables, columns and relations.
 * InitializeDB then adds one agent, a long run of quantities each followed by its units, and a
 * list of standard properties; like SetupGrids, it looks tables up by name, so CreateDB must run
 * first. SetupGrids marks every row unchanged, points the binding sources at the tables and wires
 * the filter table's change events. FollowProduct, FollowPropertySet and FollowProperty keep each
 * child binding source filtered to its parent's current row, using CurrentRow for a guarded
 * position read and EndFilterEdit to commit a pending filter row before the filter moves.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace PCClass
{
    public sealed partial class MainForm : Form
    {
        /// <summary>
        /// Initializes database with default values
        /// </summary>
        private void InitializeDB()
        {
            // Adds the single default agent. Every table in this method is filled the same way:
            // Rows.Add appends the new row at the end, so Rows[Rows.Count - 1] is the row just
            // added. The TableNewRow handler that CreateDB attaches to agents gives the row a
            // random uid while NewRow runs. The fixed uid set two steps below replaces that random
            // value, so this agent has the same uid in every DataSet this method fills.
            data.Tables["agents"].Rows.Add(data.Tables["agents"].NewRow());
            data.Tables["agents"].Rows[data.Tables["agents"].Rows.Count - 1]["denomination"] = "Example Vendor,Llc.";
            // The agents uid column is unique, so this assignment throws a ConstraintException if
            // another agent already holds this Guid. That happens if InitializeDB runs a second
            // time on the same DataSet.
            data.Tables["agents"].Rows[data.Tables["agents"].Rows.Count - 1]["uid"] =
                new Guid("7C4AF50C-747C-41F6-A763-52756FE00F09");
            // email and telephone, which CreateDB also defines for agents, stay DBNull for this
            // row.
            data.Tables["agents"].Rows[data.Tables["agents"].Rows.Count - 1]["website"] =
                "http://vendor.example";

            // quantityId holds the auto-increment id of the quantity row added most recently, and
            // every unit row after it is tied to that quantity through units.quantity. Each braced
            // block below reassigns it. metreguid and kgguid keep the uids of the metre and
            // kilogram units for the standard properties at the end of the method. Both are
            // assigned on the only path through the method, which the compiler requires before
            // they are read.
            Int32 quantityId;
            Guid metreguid, kgguid;
            {
                // Each quantity block follows the same order: add the quantities row, set its name
                // and fixed uid, read back its id, then add its units. The order matters because
                // the quant2unit relation in CreateDB puts a foreign-key constraint on
                // units.quantity. A unit may only name a quantity id that is already in the table,
                // so a unit written before its quantity would be refused.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Время";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("339EDC87-0418-4339-A4A4-93C713342031");
                // The id column is AutoIncrement with the default seed 0 and step 1, and the value
                // is assigned when NewRow creates the row, so it can be read back right after the
                // Add. On a table CreateDB has just built, this first quantity gets id 0,
                // frequency gets 1, length 2, and so on in block order, up to 46 for the last of
                // the 47 quantities.
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //0.001    сек   с       s        58DF299C-7179-4B62-82C2-AF6B8E2D6A42
                //60       мин   мин     min      DBD3AD87-AA6B-4380-8386-6B6B379674BD
                //3600     час   ч       h        8AEE985C-30C4-4AA6-8678-BFC97B38E88A
                //86 400   сут    сут; дн  d        9F51A9F8-A6CD-4DD9-A393-6D12B15649BA
                //604 800  нед    нед               0F6DDFAC-E489-4EF8-B453-FD59D6B56A0A
                //864 000  дек    дек               72410E6B-B491-40A6-AB26-872D7EC048D3
                //2 629 800    мес    мес               984159FC-4C05-4C68-A7C1-FC4873C2B813
                //7 889 400    квартал кварт             4CDBDE57-61B7-4EAB-947E-049B59AB2C69
                //15 778 800   полугодие полгода             1A594D3B-DEF6-4996-BB05-A7A4DBB4FC42
                //31 557 600   год     г; лет    a        84DC0CB8-3847-4D27-8413-C5BAF47BDE96
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                // The new units row starts with quantity DBNull, which the foreign key allows, and
                // gets its link on the next line. In every block exactly one unit has times 1, and
                // the others hold their size as a multiple of that unit. Here the second is 1, so
                // the minute's 60 means 60 seconds. The times column is decimal, so the int and
                // double literals written to it are converted to decimal when the row stores them.
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "секунда";
                r["ruConditionalSymbol"] = "с";
                r["conditionalSymbol"] = "s";
                r["uid"] = new Guid("58DF299C-7179-4B62-82C2-AF6B8E2D6A42");

                // Minute: 60 seconds. From here on the variable r is reused for each new row, and
                // the block's braces keep it from clashing with the r declared in the other
                // blocks.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 60;
                r["denomination"] = "минута";
                r["ruConditionalSymbol"] = "мин";
                r["conditionalSymbol"] = "min";
                r["uid"] = new Guid("DBD3AD87-AA6B-4380-8386-6B6B379674BD");

                // Hour: 3600 = 60 × 60 seconds.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 3600;
                r["denomination"] = "час";
                r["ruConditionalSymbol"] = "ч";
                r["conditionalSymbol"] = "h";
                r["uid"] = new Guid("8AEE985C-30C4-4AA6-8678-BFC97B38E88A");

                // Day: 86400 = 24 × 3600 seconds. ruConditionalSymbol holds two alternatives in
                // one string separated by "; ". The column is a plain string, so no code here
                // splits them.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 86400;
                r["denomination"] = "сутки";
                r["ruConditionalSymbol"] = "сут; дн";
                r["conditionalSymbol"] = "d";
                r["uid"] = new Guid("9F51A9F8-A6CD-4DD9-A393-6D12B15649BA");

                // Week: 604800 = 7 × 86400. This row and the next four (decade, month, quarter,
                // half-year) set no conditionalSymbol, so that column stays DBNull for them. Code
                // that reads the symbol must allow for the missing value.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 604800;
                r["denomination"] = "неделя";
                r["ruConditionalSymbol"] = "нед";
                r["uid"] = new Guid("0F6DDFAC-E489-4EF8-B453-FD59D6B56A0A");

                // Decade: 864000 = 10 × 86400.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 864000;
                r["denomination"] = "декада";
                r["ruConditionalSymbol"] = "дек";
                r["uid"] = new Guid("72410E6B-B491-40A6-AB26-872D7EC048D3");

                // Month: 2629800 = 31557600 / 12, so the month is an exact twelfth of the year row
                // below rather than a calendar month.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 2629800;
                r["denomination"] = "месяц";
                r["ruConditionalSymbol"] = "мес";
                r["uid"] = new Guid("984159FC-4C05-4C68-A7C1-FC4873C2B813");

                // Quarter: 7889400 = 3 × 2629800.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 7889400;
                r["denomination"] = "квартал";
                r["ruConditionalSymbol"] = "кварт";
                r["uid"] = new Guid("4CDBDE57-61B7-4EAB-947E-049B59AB2C69");

                // Half-year: 15778800 = 6 × 2629800.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 15778800;
                r["denomination"] = "полугодие";
                r["ruConditionalSymbol"] = "полгода";
                r["uid"] = new Guid("1A594D3B-DEF6-4996-BB05-A7A4DBB4FC42");

                // Year: 31557600 = 365.25 × 86400, a year averaged over leap years. Its
                // conditionalSymbol "a" is also used by the ar row in the area block. Only uid and
                // id are unique in units, so the same symbol can appear in different quantities.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 31557600;
                r["denomination"] = "год";
                r["ruConditionalSymbol"] = "г; лет";
                r["conditionalSymbol"] = "a";
                r["uid"] = new Guid("84DC0CB8-3847-4D27-8413-C5BAF47BDE96");
            }
            {
                // Frequency: one quantity with a single unit at times 1. When CreateDB has just
                // built the tables, it gets quantity id 1.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Частота";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("DCA68450-D8ED-4DCD-BC8D-AD46C83CE488");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1   Гц гц   герц    Hz  hertz   D3E6736A-BCFF-41F0-A138-3AB7B1D07F9F
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "герц";
                r["ruConditionalSymbol"] = "Гц";
                r["conditionalSymbol"] = "Hz";
                r["uid"] = new Guid("D3E6736A-BCFF-41F0-A138-3AB7B1D07F9F");
            }

            {
                // Length. The metre row has times 1 and is the reference for this block. Its uid
                // is kept in metreguid for the dimension properties added at the end of the
                // method.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Длина";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("6E215948-2E11-45DD-BB62-E3B7B22189F6");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //0.001                 мм      миллиметр               mm  millimetre B7C08CAE-D311-460D-B275-85AB312E63D6
                //0.01                  см      сантиметр               cm  centimetre BC8D6A9B-D0AB-42E9-807D-CDE56BF9E36B
                //0.1                   дм      дециметр                dm  decimetre 13A44A72-B8FC-4FF5-A1DB-CF6E1923BCF8
                //1                     м       метр                    m   metre    48CEF20F-AD45-4259-8085-8E94D70AC606
                //1000                  км      километр                km  kilometre D633D2B8-2CED-49AD-A28D-DE40204BF42D
                //0.0254                дюйм    дюйм            in              FDE5253B-4EDD-42D6-9DA7-C060D637187A
                //0.3048                фут     фут             ft              5C877296-8685-476E-8D27-FAC14F7AA998
                //0.9144                ярд     ярд             yd              B3D01B2D-7915-4821-8E10-677F6AB67724
                //1852                  морская миля            n mile          38E42F17-F211-41D4-804E-CA935E8E26E8
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                // Millimetre, centimetre and decimetre are 0.001, 0.01 and 0.1 metre. The double
                // literals become decimal values in the times column.
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.001;
                r["denomination"] = "миллиметр";
                r["ruConditionalSymbol"] = "мм";
                r["conditionalSymbol"] = "mm";
                r["uid"] = new Guid("B7C08CAE-D311-460D-B275-85AB312E63D6");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.01;
                r["denomination"] = "сантиметр";
                r["ruConditionalSymbol"] = "см";
                r["conditionalSymbol"] = "cm";
                r["uid"] = new Guid("BC8D6A9B-D0AB-42E9-807D-CDE56BF9E36B");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.1;
                r["denomination"] = "дециметр";
                r["ruConditionalSymbol"] = "дм";
                r["conditionalSymbol"] = "dm";
                r["uid"] = new Guid("13A44A72-B8FC-4FF5-A1DB-CF6E1923BCF8");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "метр";
                r["ruConditionalSymbol"] = "м";
                r["conditionalSymbol"] = "m";
                r["uid"] = new Guid("48CEF20F-AD45-4259-8085-8E94D70AC606");

                // Reads the uid back from the row instead of repeating the Guid literal, so the
                // standard properties always point at the uid this row actually holds. The cast
                // unboxes the stored Guid.
                metreguid = (Guid)r["uid"];

                // Kilometre: 1000 metres.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1000;
                r["denomination"] = "километр";
                r["ruConditionalSymbol"] = "км";
                r["conditionalSymbol"] = "km";
                r["uid"] = new Guid("D633D2B8-2CED-49AD-A28D-DE40204BF42D");
                // Inch: 0.0254 m. The foot and yard rows that follow are 12 × 0.0254 = 0.3048 and
                // 3 × 0.3048 = 0.9144.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.0254;
                r["denomination"] = "дюйм";
                r["ruConditionalSymbol"] = "дюйм";
                r["conditionalSymbol"] = "in";
                r["uid"] = new Guid("FDE5253B-4EDD-42D6-9DA7-C060D637187A");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.3048;
                r["denomination"] = "фут";
                r["ruConditionalSymbol"] = "фут";
                r["conditionalSymbol"] = "ft";
                r["uid"] = new Guid("5C877296-8685-476E-8D27-FAC14F7AA998");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.9144;
                r["denomination"] = "ярд";
                r["ruConditionalSymbol"] = "ярд";
                r["conditionalSymbol"] = "yd";
                r["uid"] = new Guid("B3D01B2D-7915-4821-8E10-677F6AB67724");
                // Nautical mile: 1852 m. Its conditionalSymbol "n mile" contains a space, unlike
                // the other symbols in this block.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1852;
                r["denomination"] = "морская миля";
                r["ruConditionalSymbol"] = "миля";
                r["conditionalSymbol"] = "n mile";
                r["uid"] = new Guid("38E42F17-F211-41D4-804E-CA935E8E26E8");

            }
            {
                // Area. The square metre has times 1. Each square unit's factor is the square of
                // the matching length factor: 0.001² = 0.000001 for mm², 0.0254² = 0.00064516 for
                // in², 0.3048² = 0.09290304 for ft², 0.9144² = 0.83612736 for yd². Symbols in this
                // block end in a plain digit 2, while some later blocks (acceleration, density,
                // luminance) write the superscript ².
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Площадь";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("A242FC72-2948-4693-BB02-575B4A57E8B9");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //0.000001  квадратный  мм²         mm²     029946C0-CE99-48F7-94B7-22C4A152553A
                //0.0001    см²         cm²     F052895D-8E3A-404C-BEF0-1B62993A5B89
                //0.01      дм²         dm²     6422C8DB-CA02-490D-B238-0F091CDE2833
                //1         м²          m²      70A0DD29-CF92-418A-9190-8360FB8D9C22
                //1 000 000 км²         km²     3B40A564-FEBF-4D08-B7D9-21971CFD4A4B
                //0.0064516 дюйм²       in²     6F9B4B63-386A-462E-A56F-B60992314346
                //0.09290304    фут²        ft²     E54CA491-6F93-49E3-B951-DC6D73A9BDA6
                //0.8361273 ярд²        yd²     B77094E0-695B-4515-97CA-64BEB551FFD7
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.000001;
                r["denomination"] = "квадратный миллиметр";
                r["ruConditionalSymbol"] = "мм2";
                r["conditionalSymbol"] = "mm2";
                r["uid"] = new Guid("029946C0-CE99-48F7-94B7-22C4A152553A");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.0001;
                r["denomination"] = "квадратный сантиметр";
                r["ruConditionalSymbol"] = "см2";
                r["conditionalSymbol"] = "cm2";
                r["uid"] = new Guid("F052895D-8E3A-404C-BEF0-1B62993A5B89");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.01;
                r["denomination"] = "квадратный дециметр";
                r["ruConditionalSymbol"] = "дм2";
                r["conditionalSymbol"] = "dm2";
                r["uid"] = new Guid("6422C8DB-CA02-490D-B238-0F091CDE2833");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "квадратный метр";
                r["ruConditionalSymbol"] = "м2";
                r["conditionalSymbol"] = "m2";
                r["uid"] = new Guid("70A0DD29-CF92-418A-9190-8360FB8D9C22");
                // Square kilometre: 1000² = 1000000 m².
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1000000;
                r["denomination"] = "квадратный километр";
                r["ruConditionalSymbol"] = "км2";
                r["conditionalSymbol"] = "km2";
                r["uid"] = new Guid("3B40A564-FEBF-4D08-B7D9-21971CFD4A4B");
                // Ar: 10 m × 10 m = 100 m². Its conditionalSymbol "a" matches the year's, which
                // the schema allows because the symbol columns are not unique.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 100;
                r["denomination"] = "ар";
                r["ruConditionalSymbol"] = "а";
                r["conditionalSymbol"] = "a";
                r["uid"] = new Guid("2736A5A9-7132-4321-9F20-87443C65B019");
                // Hectare: 10000 m² = 100 ar.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 10000;
                r["denomination"] = "гектар";
                r["ruConditionalSymbol"] = "га";
                r["conditionalSymbol"] = "ha";
                r["uid"] = new Guid("05C46874-106E-4898-A364-1D0DCF6B9EDD");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.00064516;
                r["denomination"] = "квадратный дюйм";
                r["ruConditionalSymbol"] = "дюйм2";
                r["conditionalSymbol"] = "in2";
                r["uid"] = new Guid("6F9B4B63-386A-462E-A56F-B60992314346");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.09290304;
                r["denomination"] = "квадратный фут";
                r["ruConditionalSymbol"] = "фут2";
                r["conditionalSymbol"] = "ft2";
                r["uid"] = new Guid("E54CA491-6F93-49E3-B951-DC6D73A9BDA6");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.83612736;
                r["denomination"] = "квадратный ярд";
                r["ruConditionalSymbol"] = "ярд2";
                r["conditionalSymbol"] = "yd2";
                r["uid"] = new Guid("B77094E0-695B-4515-97CA-64BEB551FFD7");
            }
            {
                // Volume. The cubic metre has times 1 and the other factors are cubes of the
                // length factors: 0.001³ = 0.000000001 for mm³, 0.0254³ = 0.000016387064 for in³,
                // 0.3048³ = 0.028316846592 for ft³, 0.9144³ = 0.764554857984 for yd³.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Объём";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("C78DFBC6-412F-406D-BBE1-AF6F6C80B6E2");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //0.000000001   куб.миллиметр    мм³      mm³     6C99A7C3-7906-41EA-9F4A-8597DD01638E
                //0.000001  см³          см³ ; мл     cm³; ml     9F7499CA-195A-4A62-8D0A-F9664EF9B360
                //0.001 литр; куб.дециметр   л ;   дм³     l ; L ; dm³      5B501DD0-588C-4C96-BF15-1287CE12888A
                //1 м³  м³      m³      21B28E52-4A88-4D8D-BF11-A44C1FF20A9B
                //1 000 000 000     км³      km³     6678DD03-5E83-453E-8DE6-CC3461FDAA83
                //0.000016387064    дюйм³     in³     2A284C3E-63DC-4F52-A6DC-B4DB3852A86D
                //0.028316847       фут³      ft³     323ADA7C-641D-4197-A0CA-15FE32D7BA01
                //0.7645549     ярд³      yd³     910AF59C-E47F-4AFC-ABC2-1EA92E732E61
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.000000001;
                r["denomination"] = "кубический миллиметр";
                r["ruConditionalSymbol"] = "мм3";
                r["conditionalSymbol"] = "mm3";
                r["uid"] = new Guid("6C99A7C3-7906-41EA-9F4A-8597DD01638E");
                // One row covers both the cubic centimetre and the millilitre (0.000001 m³).
                // Denomination and both symbol columns list the two names in one string separated
                // by "; ".
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.000001;
                r["denomination"] = "кубический сантиметр; миллилитр";
                r["ruConditionalSymbol"] = "см3; мл";
                r["conditionalSymbol"] = "cm3; ml";
                r["uid"] = new Guid("9F7499CA-195A-4A62-8D0A-F9664EF9B360");
                // Litre and cubic decimetre share one row (0.001 m³). conditionalSymbol carries
                // three alternatives, "l; L; dm3", in one string.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.001;
                r["denomination"] = "литр; кубический дециметр";
                r["ruConditionalSymbol"] = "л; дм3";
                r["conditionalSymbol"] = "l; L; dm3";
                r["uid"] = new Guid("5B501DD0-588C-4C96-BF15-1287CE12888A");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "кубический метр";
                r["ruConditionalSymbol"] = "м3";
                r["conditionalSymbol"] = "m3";
                r["uid"] = new Guid("21B28E52-4A88-4D8D-BF11-A44C1FF20A9B");
                // Cubic kilometre: 1000³ = 1000000000 m³. The literal still fits in an int, whose
                // limit is 2147483647.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1000000000;
                r["denomination"] = "кубический километр";
                r["ruConditionalSymbol"] = "км3";
                r["conditionalSymbol"] = "km3";
                r["uid"] = new Guid("6678DD03-5E83-453E-8DE6-CC3461FDAA83");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.000016387064;
                r["denomination"] = "кубический дюйм";
                r["ruConditionalSymbol"] = "дюйм3";
                r["conditionalSymbol"] = "in3";
                r["uid"] = new Guid("2A284C3E-63DC-4F52-A6DC-B4DB3852A86D");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.028316846592;
                r["denomination"] = "кубический фут";
                r["ruConditionalSymbol"] = "фут3";
                r["conditionalSymbol"] = "ft3";
                r["uid"] = new Guid("323ADA7C-641D-4197-A0CA-15FE32D7BA01");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.764554857984;
                r["denomination"] = "кубический ярд";
                r["ruConditionalSymbol"] = "ярд3";
                r["conditionalSymbol"] = "yd3";
                r["uid"] = new Guid("910AF59C-E47F-4AFC-ABC2-1EA92E732E61");
            }
            {
                // Plane angle with the radian as its reference unit. The degree's 0.0174532925199
                // is π/180 rounded. The angular minute is that value / 60 ≈ 0.000290888208666, and
                // the angular second is a further / 60 ≈ 0.00000484813681110.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Плоский угол";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("B0C19877-3DC9-462B-AEFA-93E6DEA13FFD");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1         радиан      рад     rad     AF2E0D68-3D1E-4858-B8DA-046EB3A93501
                //0.0174532925199    градус      °       °       4D757C34-8B32-456E-9583-A6EAAB093BC6
                //0.0002908882086657  угловая минута  ′  ′   447BFF6A-EFF1-4883-8159-5D449EADC61B
                //0.000004848136811095    угловая секунда         ″   ″   6F855D09-F750-4CD8-B76D-E5DA3079C7EC
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "радиан";
                r["ruConditionalSymbol"] = "рад";
                r["conditionalSymbol"] = "rad";
                r["uid"] = new Guid("AF2E0D68-3D1E-4858-B8DA-046EB3A93501");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.0174532925199;
                r["denomination"] = "градус";
                // Both symbol columns hold the same degree sign, since that sign serves in both
                // notations.
                r["ruConditionalSymbol"] = "°";
                r["conditionalSymbol"] = "°";
                r["uid"] = new Guid("4D757C34-8B32-456E-9583-A6EAAB093BC6");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.0002908882086657;
                r["denomination"] = "угловая минута";
                r["ruConditionalSymbol"] = "′";
                r["conditionalSymbol"] = "′";
                r["uid"] = new Guid("447BFF6A-EFF1-4883-8159-5D449EADC61B");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.000004848136811095;
                r["denomination"] = "угловая секунда";
                r["ruConditionalSymbol"] = "″";
                r["conditionalSymbol"] = "″";
                r["uid"] = new Guid("6F855D09-F750-4CD8-B76D-E5DA3079C7EC");
            }
            {
                // Solid angle: one quantity with the steradian as its only unit.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Телесный угол";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("605DE199-29B9-42D6-B3A9-950C8FDE30A6");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     стерадиан   ср      sr  69CC7853-9249-4E2C-933D-66421A37E63D
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "стерадиан";
                r["ruConditionalSymbol"] = "ср";
                r["conditionalSymbol"] = "sr";
                r["uid"] = new Guid("69CC7853-9249-4E2C-933D-66421A37E63D");
            }
            {
                // Speed. Metre per second has times 1, and kilometre per hour is 1000 / 3600 =
                // 0.2777… m/s, written rounded to 13 decimal places.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Скорость";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("44871C28-FE09-4856-8843-19D8BBE71D1D");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     метр в секунду          м/с     m/s     6AF07626-F207-40FB-A0A4-BC41B174D3D4
                //0.2777777777778     километр в час              км/ч    km/h    4D5D7CE5-1C5D-4754-B9E2-509929056ACC
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "метр в секунду";
                r["ruConditionalSymbol"] = "м/с";
                r["conditionalSymbol"] = "m/s";
                r["uid"] = new Guid("6AF07626-F207-40FB-A0A4-BC41B174D3D4");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.2777777777778;
                r["denomination"] = "километр в час";
                r["ruConditionalSymbol"] = "км/ч";
                r["conditionalSymbol"] = "km/h";
                r["uid"] = new Guid("4D5D7CE5-1C5D-4754-B9E2-509929056ACC");
            }
            {
                // Acceleration: a single unit. Its symbols use the superscript ², unlike the area
                // block's plain 2.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Ускорение";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("E2F53CCF-B2C2-4631-8542-AC2B8A805533");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     метр на секунду в квадрате      м/с²         m/s² F701ABC4-E1C8-444A-9717-B94F99633C69
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "метр на секунду в квадрате";
                r["ruConditionalSymbol"] = "м/с²";
                r["conditionalSymbol"] = "m/s²";
                r["uid"] = new Guid("F701ABC4-E1C8-444A-9717-B94F99633C69");
            }
            {
                // Angular speed. One revolution per second is 2π ≈ 6.283185307180 rad/s.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Угловая скорость";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("440D88A6-B081-43D3-8C84-0A582D072E5A");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     радиан в секунду        рад/с       rad/s   C200628A-700D-4868-89F7-0D86E1A6D051
                //6.283185307180      оборот в секунду            об/с        r/s 1D1FEE1D-F9FF-48C3-852E-DC1CFB856698
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "радиан в секунду";
                r["ruConditionalSymbol"] = "рад/с";
                r["conditionalSymbol"] = "rad/s";
                r["uid"] = new Guid("C200628A-700D-4868-89F7-0D86E1A6D051");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 6.283185307180;
                r["denomination"] = "оборот в секунду";
                r["ruConditionalSymbol"] = "об/с";
                r["conditionalSymbol"] = "r/s";
                r["uid"] = new Guid("1D1FEE1D-F9FF-48C3-852E-DC1CFB856698");
            }
            {
                // Angular acceleration uses the same 2π factor as angular speed for its
                // revolution-based unit.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Угловое ускорение";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("F2714FD9-9259-489F-81DD-A89F55B9D862");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     радиан на секунду в квадрате          рад/с²       rad/s²   A62841EC-B4E0-473F-B5E1-C048527A9480
                //6.283185307180      оборот на секунду в квадрате            об/с²        r/s² 333A5CFA-F407-4B22-87D9-05E064DDAE95
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "радиан на секунду в квадрате";
                r["ruConditionalSymbol"] = "рад/с²";
                r["conditionalSymbol"] = "rad/s²";
                r["uid"] = new Guid("A62841EC-B4E0-473F-B5E1-C048527A9480");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 6.283185307180;
                r["denomination"] = "оборот на секунду в квадрате";
                r["ruConditionalSymbol"] = "об/с²";
                r["conditionalSymbol"] = "r/s²";
                r["uid"] = new Guid("333A5CFA-F407-4B22-87D9-05E064DDAE95");
            }
            {
                // Volume flow with cubic metres per second as the reference. The per-minute,
                // per-hour and per-day rows divide by 60, 3600 and 86400: 1/60 ≈ 0.01666666666667,
                // 1/3600 ≈ 0.0002777777777778, 1/86400 ≈ 0.00001157407407407. The litre-based rows
                // multiply these by 0.001. For example, litres per minute is 0.001 / 60 ≈
                // 0.00001666666666667.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Расход объёмный";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("781E292F-45C6-43C1-B264-BDA01D448157");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     кубометр в секунду  м³/с     m³/s    6CEBFC57-EA41-4190-A7D0-87F42E354B5B
                //0.01666666666667     кубометр в минуту   м³/мин       m³/min  090C152B-D65F-4CDB-8EF4-9CA10DDFA924
                //0.0002777777777778  кубометр в час       м³/ч     m³/h    C8193CAF-57B9-4131-960F-EE9AE651E500
                //0.00001157407407407 кубометр в сутки    м³/сут   m³/d    1991A3E1-3396-4B31-8FA3-D2F7222665FE
                //0.001     литр в секунду      л/с     l/s     6ABD68C1-A861-44A0-AC81-4F39F7862960
                //0.00001666666666667  литр в минуту       л/мин       l/min   0F07214E-95C0-4290-9E53-1A8D8207D712
                //0.0000002777777777778 литр в час          л/ч     l/h     020B8039-9A65-44D5-B73A-4002FC69F593
                //0.00000001157407407407    литр в сутки        л/сут   l/d     5AC2BD09-0688-4D1A-9A18-29EAAAD9E915
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "кубометр в секунду";
                r["ruConditionalSymbol"] = "м³/с";
                r["conditionalSymbol"] = "m³/s";
                r["uid"] = new Guid("6CEBFC57-EA41-4190-A7D0-87F42E354B5B");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.01666666666667;
                r["denomination"] = "кубометр в минуту";
                r["ruConditionalSymbol"] = "м³/мин";
                r["conditionalSymbol"] = "m³/min";
                r["uid"] = new Guid("090C152B-D65F-4CDB-8EF4-9CA10DDFA924");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.0002777777777778;
                r["denomination"] = "кубометр в час";
                r["ruConditionalSymbol"] = "м³/ч";
                r["conditionalSymbol"] = "m³/h";
                r["uid"] = new Guid("C8193CAF-57B9-4131-960F-EE9AE651E500");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.00001157407407407;
                r["denomination"] = "кубометр в сутки";
                r["ruConditionalSymbol"] = "м³/сут";
                r["conditionalSymbol"] = "m³/d";
                r["uid"] = new Guid("1991A3E1-3396-4B31-8FA3-D2F7222665FE");
                // Litres per second: 0.001 m³/s, the first of four litre-based rows that repeat
                // the cubic-metre divisors scaled by 0.001.
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.001;
                r["denomination"] = "литр в секунду";
                r["ruConditionalSymbol"] = "л/с";
                r["conditionalSymbol"] = "l/s";
                r["uid"] = new Guid("6ABD68C1-A861-44A0-AC81-4F39F7862960");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.00001666666666667;
                r["denomination"] = "литр в минуту";
                r["ruConditionalSymbol"] = "л/мин";
                r["conditionalSymbol"] = "l/min";
                r["uid"] = new Guid("0F07214E-95C0-4290-9E53-1A8D8207D712");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.0000002777777777778;
                r["denomination"] = "литр в час";
                r["ruConditionalSymbol"] = "л/ч";
                r["conditionalSymbol"] = "l/h";
                r["uid"] = new Guid("020B8039-9A65-44D5-B73A-4002FC69F593");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.00000001157407407407;
                r["denomination"] = "литр в сутки";
                r["ruConditionalSymbol"] = "л/сут";
                r["conditionalSymbol"] = "l/d";
                r["uid"] = new Guid("5AC2BD09-0688-4D1A-9A18-29EAAAD9E915");
            }
            {
                // Mass, with the kilogram (times 1) as its reference rather than the gram. So the
                // milligram is 0.000001, the gram 0.001 and the tonne 1000. The kilogram's uid is
                // kept in kgguid for the two mass properties at the end.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Масса";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("AD482B24-98D8-4F80-9DE2-F2CFF1293558");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //0.000001  миллиграмм  мг      mg  кг  E526E32F-BA58-4352-992D-176D4AAA8BAC
                //0.001     грамм   г       g   г   D8FBC283-14C6-44F4-B56C-72C19BF03DA7
                //1     килограмм   кг      kg  килограмма  DE47709C-7D31-4750-A737-910CB12CE912
                //1 000     тонна   т       t       094BD622-3D07-4776-A00A-9F023B36A5A5
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.000001;
                r["denomination"] = "миллиграмм";
                r["ruConditionalSymbol"] = "мг";
                r["conditionalSymbol"] = "mg";
                r["uid"] = new Guid("E526E32F-BA58-4352-992D-176D4AAA8BAC");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.001;
                r["denomination"] = "грамм";
                r["ruConditionalSymbol"] = "г";
                r["conditionalSymbol"] = "g";
                r["uid"] = new Guid("D8FBC283-14C6-44F4-B56C-72C19BF03DA7");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "килограмм";
                r["ruConditionalSymbol"] = "кг";
                r["conditionalSymbol"] = "kg";
                r["uid"] = new Guid("DE47709C-7D31-4750-A737-910CB12CE912");

                // Read back from the row, as with metreguid, so the mass properties point at the
                // uid the kilogram row actually holds.
                kgguid = (Guid)r["uid"];

                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1000;
                r["denomination"] = "тонна";
                r["ruConditionalSymbol"] = "т";
                r["conditionalSymbol"] = "t";
                r["uid"] = new Guid("094BD622-3D07-4776-A00A-9F023B36A5A5");
            }
            {
                // Linear density and density each have a single unit at times 1. The density
                // symbol uses the superscript ³.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Линейная плотность";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("8FFBC3A3-0464-4343-8902-48763DC383E9");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     килограмм на метр       кг/м        kg/m    31082058-3AB4-4EF0-AA31-A18625B76043
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "килограмм на метр";
                r["ruConditionalSymbol"] = "кг/м";
                r["conditionalSymbol"] = "kg/m";
                r["uid"] = new Guid("31082058-3AB4-4EF0-AA31-A18625B76043");
            }
            {
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Плотность";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("5EAF41E4-8A2E-488A-BAB4-D643785C9DE4");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     килограмм на кубометр   кг/м³        kg/m³       4322F2EE-5128-414D-B78D-90049480373F
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "килограмм на кубометр";
                r["ruConditionalSymbol"] = "кг/м³";
                r["conditionalSymbol"] = "kg/m³";
                r["uid"] = new Guid("4322F2EE-5128-414D-B78D-90049480373F");
            }
            {
                // Mass flow repeats the volume-flow divisors with the kilogram in place of the
                // cubic metre: per minute 1/60, per hour 1/3600, per day 1/86400 of kg/s.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Расход массовый";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("4C2AC516-D105-4E93-9CCA-AC2464295DA7");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     килограмм в секунду     кг/с    kg/s    065C8C52-6906-4B2D-9E6C-209D7CB4638D
                //0.01666666666667     килограмм в минуту  кг/мин  kg/min   77E00848-9B8A-49CF-8D59-C3468BB5640D
                //0.0002777777777778  килограмм в час    кг/ч        kg/h    31FDCDE4-FD03-42DA-BDF4-1EFDCCDA0FE3
                //0.00001157407407407 килограмм в сутки   кг/сут  kg/d    B45C56FB-7242-4709-9091-D0369A4D348D
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "килограмм в секунду";
                r["ruConditionalSymbol"] = "кг/с";
                r["conditionalSymbol"] = "kg/s";
                r["uid"] = new Guid("065C8C52-6906-4B2D-9E6C-209D7CB4638D");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.01666666666667;
                r["denomination"] = "килограмм в минуту";
                r["ruConditionalSymbol"] = "кг/мин";
                r["conditionalSymbol"] = "kg/min";
                r["uid"] = new Guid("77E00848-9B8A-49CF-8D59-C3468BB5640D");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.0002777777777778;
                r["denomination"] = "килограмм в час";
                r["ruConditionalSymbol"] = "кг/ч";
                r["conditionalSymbol"] = "kg/h";
                r["uid"] = new Guid("31FDCDE4-FD03-42DA-BDF4-1EFDCCDA0FE3");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.00001157407407407;
                r["denomination"] = "килограмм в сутки";
                r["ruConditionalSymbol"] = "кг/сут";
                r["conditionalSymbol"] = "kg/d";
                r["uid"] = new Guid("B45C56FB-7242-4709-9091-D0369A4D348D");
            }
            {
                // Force: newton at times 1 and kilonewton at 1000.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Сила";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("4D9011C3-7134-4A3D-9674-BCA590E95285");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     ньютон      Н       N   240FC2CC-A165-47B5-8F32-2212250BB94E
                //1 000     килоньютон  кН      kN  7B32E76F-26C8-4AD8-9772-5904C54B19F8
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "ньютон";
                r["ruConditionalSymbol"] = "Н";
                r["conditionalSymbol"] = "N";
                r["uid"] = new Guid("240FC2CC-A165-47B5-8F32-2212250BB94E");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1000;
                r["denomination"] = "килоньютон";
                r["ruConditionalSymbol"] = "кН";
                r["conditionalSymbol"] = "kN";
                r["uid"] = new Guid("7B32E76F-26C8-4AD8-9772-5904C54B19F8");
            }
            {
                // Energy with the joule as reference. The calorie is 4.1868 J, the kilocalorie
                // 1000 × 4.1868 = 4186.8 J, the gigacalorie 10⁹ × 4.1868 = 4186800000 J, and the
                // kilowatt-hour 1000 W × 3600 s = 3600000 J.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Энергия, работа";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("D68532D6-259D-46D4-8D2C-479152AB8439");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     джоуль      Дж      J   5F4A4A8B-05D6-4D7C-A22E-3334C7EED653
                //1 000     килоджоуль      кДж     kJ  C447B455-9B59-405E-80A6-73D65BD59846
                //1 000 000     мегаджоуль      МДж     MJ  F28DFCD0-E2A6-4DA5-936F-227A7DFB5281
                //4.1868    калория     кал     cal 25E82C7F-707C-4A72-8ADF-7D1DA20531BA
                //4 186.8   килокалория     ккал    kcal    B496B054-EFA1-440E-95B6-2AC667E0617B
                //4 186 800 000     гигакалория     Гкал    Gcal    A6978845-7BB3-4A38-8AF5-1B93B83541E0
                //3 600 000     киловатт-час        кВт·ч       kW·h    4CCAAD86-F14A-4139-9D2B-587D243C2737
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "джоуль";
                r["ruConditionalSymbol"] = "Дж";
                r["conditionalSymbol"] = "J";
                r["uid"] = new Guid("5F4A4A8B-05D6-4D7C-A22E-3334C7EED653");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1000;
                r["denomination"] = "килоджоуль";
                r["ruConditionalSymbol"] = "кДж";
                r["conditionalSymbol"] = "kJ";
                r["uid"] = new Guid("C447B455-9B59-405E-80A6-73D65BD59846");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1000000;
                r["denomination"] = "мегаджоуль";
                r["ruConditionalSymbol"] = "МДж";
                r["conditionalSymbol"] = "MJ";
                r["uid"] = new Guid("F28DFCD0-E2A6-4DA5-936F-227A7DFB5281");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 4.1868;
                r["denomination"] = "калория";
                r["ruConditionalSymbol"] = "кал";
                r["conditionalSymbol"] = "cal";
                r["uid"] = new Guid("25E82C7F-707C-4A72-8ADF-7D1DA20531BA");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 4186.8;
                r["denomination"] = "килокалория";
                r["ruConditionalSymbol"] = "ккал";
                r["conditionalSymbol"] = "kcal";
                r["uid"] = new Guid("B496B054-EFA1-440E-95B6-2AC667E0617B");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                // 4186800000 is above the int limit of 2147483647, so C# types this literal as
                // uint. It is still converted into the decimal column like the others.
                r["times"] = 4186800000;
                r["denomination"] = "гигакалория";
                r["ruConditionalSymbol"] = "Гкал";
                r["conditionalSymbol"] = "Gcal";
                r["uid"] = new Guid("A6978845-7BB3-4A38-8AF5-1B93B83541E0");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 3600000;
                r["denomination"] = "киловатт-час";
                r["ruConditionalSymbol"] = "кВт·ч";
                r["conditionalSymbol"] = "kW·h";
                r["uid"] = new Guid("4CCAAD86-F14A-4139-9D2B-587D243C2737");
            }
            {
                // Power: watt, kilowatt and megawatt, at 1, 1000 and 1000000.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Мощность";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("0F07AB66-E6FF-4F89-BA95-64BBF944D17B");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     ватт    Вт  W   C4B4F6D7-4EAD-495B-9E7F-8BD01A176BC3
                //1 000     киловатт    кВт     kW  97E9A276-13E2-4CF1-981E-7525E5905B21
                //1 000 000     мегаватт    МВт     MW  04DDBEFD-C542-4E28-8338-F291C979379C
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "ватт";
                r["ruConditionalSymbol"] = "Вт";
                r["conditionalSymbol"] = "W";
                r["uid"] = new Guid("C4B4F6D7-4EAD-495B-9E7F-8BD01A176BC3");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1000;
                r["denomination"] = "киловатт";
                r["ruConditionalSymbol"] = "кВт";
                r["conditionalSymbol"] = "kW";
                r["uid"] = new Guid("97E9A276-13E2-4CF1-981E-7525E5905B21");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1000000;
                r["denomination"] = "мегаватт";
                r["ruConditionalSymbol"] = "МВт";
                r["conditionalSymbol"] = "MW";
                r["uid"] = new Guid("04DDBEFD-C542-4E28-8338-F291C979379C");
            }
            {
                // Apparent power and reactive power are separate quantities, each with one unit at
                // times 1. Their units therefore never share a block with the watt.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Полная мощность";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("DCBC44A3-792A-4DF8-8FFF-43459B89E7C1");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     вольт-ампер     В·А      V·A     467D1D8E-D286-45D2-92E4-79A94E0B77F3
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "вольт-ампер";
                r["ruConditionalSymbol"] = "В·А";
                r["conditionalSymbol"] = "V·A";
                r["uid"] = new Guid("467D1D8E-D286-45D2-92E4-79A94E0B77F3");
            }
            {
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Реактивная мощность";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("FB66E3B3-1EA6-45F3-85CC-FC46ECD55660");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1         вар     вар     var EAB257E1-DB2C-4F47-B6BA-340ACB1138FF
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "вар";
                r["ruConditionalSymbol"] = "вар";
                r["conditionalSymbol"] = "var";
                r["uid"] = new Guid("EAB257E1-DB2C-4F47-B6BA-340ACB1138FF");
            }
            {
                // Pressure with the pascal as reference. Kilopascal 1000, megapascal 1000000, bar
                // 100000, so 1 MPa = 10 bar.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Давление";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("EE64784C-CAEE-4312-B58E-B3E324236B8B");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     паскаль     Па      Pa  F0E24909-4153-4690-BC03-C1FA432B0CAD
                //1 000     килопаскаль     кПа     kPa     78BA8780-7263-4B5E-A1E7-3F13FA625C1D
                //1 000 000     мегапаскаль     МПа     MPa     1716886B-6CC4-4A3C-88C8-7CBC4AAECA92
                //100 000   бар     бар     bar     26BF44CD-BC48-4F7C-8CF8-C6029A6864B0
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "паскаль";
                r["ruConditionalSymbol"] = "Па";
                r["conditionalSymbol"] = "Pa";
                r["uid"] = new Guid("F0E24909-4153-4690-BC03-C1FA432B0CAD");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1000;
                r["denomination"] = "килопаскаль";
                r["ruConditionalSymbol"] = "кПа";
                r["conditionalSymbol"] = "kPa";
                r["uid"] = new Guid("78BA8780-7263-4B5E-A1E7-3F13FA625C1D");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1000000;
                r["denomination"] = "мегапаскаль";
                r["ruConditionalSymbol"] = "МПа";
                r["conditionalSymbol"] = "MPa";
                r["uid"] = new Guid("1716886B-6CC4-4A3C-88C8-7CBC4AAECA92");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 100000;
                r["denomination"] = "бар";
                r["ruConditionalSymbol"] = "бар";
                r["conditionalSymbol"] = "bar";
                r["uid"] = new Guid("26BF44CD-BC48-4F7C-8CF8-C6029A6864B0");
            }
            {
                // Thermodynamic temperature: one quantity holding only the kelvin.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Термодинамическая температура";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("67597113-EE21-477B-83B6-D7493F9218F2");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1         кельвин     К       K   1970EEFC-51D1-4C96-B6EF-77079B6792CD
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "кельвин";
                r["ruConditionalSymbol"] = "К";
                r["conditionalSymbol"] = "K";
                r["uid"] = new Guid("1970EEFC-51D1-4C96-B6EF-77079B6792CD");
            }

            {
                // Celsius temperature is a quantity of its own, not a unit under the kelvin. times
                // is a single multiplier and cannot express the 273.15 offset between the two
                // scales, so no row relates them.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Температура по шкале Цельсия";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("B9B2134D-AC8E-4F74-8B0C-8F6CF72FE1F9");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     градус Цельсия      °C      °C  C6C00484-5E32-4174-89D4-E19FF86B3B4E
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "градус Цельсия";
                r["ruConditionalSymbol"] = "°C";
                r["conditionalSymbol"] = "°C";
                r["uid"] = new Guid("C6C00484-5E32-4174-89D4-E19FF86B3B4E");
            }

            {
                // Amount of substance: one unit, mol, at times 1.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Количество вещества";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("876A961B-5C9E-410D-9F87-180F90B82299");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     моль        моль    mol     75A867DB-F837-4E44-88E2-4BDD65CDFBC2
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "моль";
                r["ruConditionalSymbol"] = "моль";
                r["conditionalSymbol"] = "mol";
                r["uid"] = new Guid("75A867DB-F837-4E44-88E2-4BDD65CDFBC2");
            }
            {
                // Electric current: ampere at 1 and milliampere at 0.001.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Сила тока";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("1E790BC0-9768-46B9-BBEC-CA35200A4B39");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     ампер       А       A   C47DB2C0-4EE0-42DB-BB4F-9F8B1775DB68
                //0.001     миллиампер  мА      mA  3D6BEF85-9D06-4284-AF31-EF065620C4FD
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "ампер";
                r["ruConditionalSymbol"] = "А";
                r["conditionalSymbol"] = "A";
                r["uid"] = new Guid("C47DB2C0-4EE0-42DB-BB4F-9F8B1775DB68");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.001;
                r["denomination"] = "миллиампер";
                r["ruConditionalSymbol"] = "мА";
                r["conditionalSymbol"] = "mA";
                r["uid"] = new Guid("3D6BEF85-9D06-4284-AF31-EF065620C4FD");
            }
            {
                // Electric charge. The ampere-hour is 1 A × 3600 s = 3600 coulombs.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Электрический заряд";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("46D44851-2A73-4157-A062-52AB5BC54DB7");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     кулон       Кл      C   36C74BB3-E234-4869-AB82-373C9BCE8B4C
                //3 600     ампер-час   А·ч     A·h     C1E1EF04-BF89-4350-B341-2706795B6576
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "кулон";
                r["ruConditionalSymbol"] = "Кл";
                r["conditionalSymbol"] = "C";
                r["uid"] = new Guid("36C74BB3-E234-4869-AB82-373C9BCE8B4C");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 3600;
                r["denomination"] = "ампер-час";
                r["ruConditionalSymbol"] = "А·ч";
                r["conditionalSymbol"] = "A·h";
                r["uid"] = new Guid("C1E1EF04-BF89-4350-B341-2706795B6576");
            }
            {
                // Voltage. Here the millivolt row is added before the volt, so on a freshly built
                // table it gets the lower units id. The units id reflects insertion order only,
                // not size.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Разность потенциалов (эл. напряжение)";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("D40BAE0C-59F0-4DF5-9048-BFACDF2CB9CF");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     вольт       В       V   640765D0-030F-4442-95E8-8D4DE3D11A1A
                //1 000     киловольт   кВ      kV  20843C88-52F8-4818-8F51-A8FA3AC68120
                //0.001     милливольт  мВ      mV  BD91B434-CF5F-4B60-AAF2-1C82A7D9F007
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.001;
                r["denomination"] = "милливольт";
                r["ruConditionalSymbol"] = "мВ";
                r["conditionalSymbol"] = "mV";
                r["uid"] = new Guid("BD91B434-CF5F-4B60-AAF2-1C82A7D9F007");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "вольт";
                r["ruConditionalSymbol"] = "В";
                r["conditionalSymbol"] = "V";
                r["uid"] = new Guid("640765D0-030F-4442-95E8-8D4DE3D11A1A");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1000;
                r["denomination"] = "киловольт";
                r["ruConditionalSymbol"] = "кВ";
                r["conditionalSymbol"] = "kV";
                r["uid"] = new Guid("20843C88-52F8-4818-8F51-A8FA3AC68120");
            }
            {
                // Resistance: ohm, kilohm and megohm at 1, 1000 and 1000000. The symbols use the
                // Greek omega.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Сопротивление (электрическое)";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("04FE08D8-C77F-4234-BD91-7D05E7B917A0");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     ом          Ом      Ω   4082F17A-3758-48B5-AE68-36CBD9C8D387
                //1 000     килоом      кОм     kΩ  99611E04-5465-44DB-AF6E-905FD0BC95C8
                //1 000 000     мегаом      МОм     MΩ  B4B683D3-1B7D-4A02-85F0-053B6CC23673
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "ом";
                r["ruConditionalSymbol"] = "Ом";
                r["conditionalSymbol"] = "Ω";
                r["uid"] = new Guid("4082F17A-3758-48B5-AE68-36CBD9C8D387");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1000;
                r["denomination"] = "килоом";
                r["ruConditionalSymbol"] = "кОм";
                r["conditionalSymbol"] = "kΩ";
                r["uid"] = new Guid("99611E04-5465-44DB-AF6E-905FD0BC95C8");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1000000;
                r["denomination"] = "мегаом";
                r["ruConditionalSymbol"] = "МОм";
                r["conditionalSymbol"] = "MΩ";
                r["uid"] = new Guid("B4B683D3-1B7D-4A02-85F0-053B6CC23673");
            }
            {
                // Capacitance: farad 1, millifarad 0.001, microfarad 0.000001. The English symbol
                // uses the micro sign µ.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Электроёмкость";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("A2A053E1-A43F-4BA0-ABF7-EA1BD31B4D54");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1         фарад       Ф       F   FAA73A04-73F8-4C7E-9E10-8C6ADE7CE838
                //0.001     миллифарад  мФ      mF  C82413C8-1663-4D0D-A031-EB635D677350
                //0.000001      микрофарад  мкФ     µF  C350A0BD-BBCC-4601-997D-ED7E146F427F
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "фарад";
                r["ruConditionalSymbol"] = "Ф";
                r["conditionalSymbol"] = "F";
                r["uid"] = new Guid("FAA73A04-73F8-4C7E-9E10-8C6ADE7CE838");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.001;
                r["denomination"] = "миллифарад";
                r["ruConditionalSymbol"] = "мФ";
                r["conditionalSymbol"] = "mF";
                r["uid"] = new Guid("C82413C8-1663-4D0D-A031-EB635D677350");
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 0.000001;
                r["denomination"] = "микрофарад";
                r["ruConditionalSymbol"] = "мкФ";
                r["conditionalSymbol"] = "µF";
                r["uid"] = new Guid("C350A0BD-BBCC-4601-997D-ED7E146F427F");
            }
            {
                // Magnetic flux, magnetic induction, inductance and conductance, in this block and
                // the next three, each have one unit at times 1.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Магнитный поток";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("A18C8CA4-C7A6-4534-A5EF-A4ABD1B4FFED");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     вебер       Вб      Wb  C46F7505-1152-414D-A3EB-935CF8DC5FC3
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "вебер";
                r["ruConditionalSymbol"] = "Вб";
                r["conditionalSymbol"] = "Wb";
                r["uid"] = new Guid("C46F7505-1152-414D-A3EB-935CF8DC5FC3");
            }
            {
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Магнитная индукция";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("6D566742-E55E-4A60-B0F0-E69B75512E3F");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     тесла       Тл      T   E262E905-FA21-40AE-BC2B-BE65EAC7DCC7
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "тесла";
                r["ruConditionalSymbol"] = "Тл";
                r["conditionalSymbol"] = "T";
                r["uid"] = new Guid("E262E905-FA21-40AE-BC2B-BE65EAC7DCC7");
            }
            {
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Индуктивность";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("5FBB71B7-665E-48FC-931D-D00486D981DA");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     генри       Гн      H   3AA47769-B7CF-424A-8A0F-120DB3A419A5
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "генри";
                r["ruConditionalSymbol"] = "Гн";
                r["conditionalSymbol"] = "H";
                r["uid"] = new Guid("3AA47769-B7CF-424A-8A0F-120DB3A419A5");
            }
            {
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Электрическая проводимость";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("ECA55396-C26E-4BBE-AF24-90D0FD0FC15C");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     сименс      См      S   D3B29A71-7671-45A6-8990-F9980839ED4F
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "сименс";
                r["ruConditionalSymbol"] = "См";
                r["conditionalSymbol"] = "S";
                r["uid"] = new Guid("D3B29A71-7671-45A6-8990-F9980839ED4F");
            }
            {
                // Luminous intensity, luminous flux, illuminance and luminance follow, each with
                // one unit at times 1.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Сила света";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("F05A71B1-3191-463A-9C24-944C5E34FD5A");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     кандела     кд      cd  A4C8BC58-F50A-4FAB-AEAD-D8C9082BD7F7
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "кандела";
                r["ruConditionalSymbol"] = "кд";
                r["conditionalSymbol"] = "cd";
                r["uid"] = new Guid("A4C8BC58-F50A-4FAB-AEAD-D8C9082BD7F7");
            }
            {
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Световой поток";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("549BA6B7-9B7B-48AB-B5C4-95A4ACE7A468");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     люмен       лм      lm  9784ED15-6ADF-4B72-A821-70C6BB6594E7
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "люмен";
                r["ruConditionalSymbol"] = "лм";
                r["conditionalSymbol"] = "lm";
                r["uid"] = new Guid("9784ED15-6ADF-4B72-A821-70C6BB6594E7");
            }
            {
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Освещённость";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("E8AD0600-A1E2-4EEE-AAA0-2F7D0C95625F");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     люкс        лк      lx  D73EC249-4817-4747-A74A-27736AF53A06
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "люкс";
                r["ruConditionalSymbol"] = "лк";
                r["conditionalSymbol"] = "lx";
                r["uid"] = new Guid("D73EC249-4817-4747-A74A-27736AF53A06");
            }
            {
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Яркость";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("5E8997E8-449A-4DD3-AA6F-E7C0EE6AC0F8");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     канделла на квадратный метр         кд/м²        cd/m²       98BA0D6B-D646-43E4-86F6-E02F5BF9A901
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "канделла на квадратный метр";
                r["ruConditionalSymbol"] = "кд/м²";
                r["conditionalSymbol"] = "cd/m²";
                r["uid"] = new Guid("98BA0D6B-D646-43E4-86F6-E02F5BF9A901");
            }
            //Деньги
            {
                // Each currency is its own quantity with one unit at times 1, so these tables
                // store no exchange rate and no currency converts into another through times.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Валюта РФ";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("67F5F9D6-3D31-434F-A805-B91C7461303A");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     российский рубль        руб.     RUR     0C67D295-8B96-4570-82EA-8358C5455765
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "российский рубль";
                r["ruConditionalSymbol"] = "руб.";
                r["conditionalSymbol"] = "RUR";
                r["uid"] = new Guid("0C67D295-8B96-4570-82EA-8358C5455765");
            }
            {
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Валюта США";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("57B000E9-836E-42CB-946D-896491D271C3");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     доллар США      долл.       USD     DCC6910E-5AC4-4F83-B07A-42F599D13758
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "доллар США";
                r["ruConditionalSymbol"] = "долл.";
                r["conditionalSymbol"] = "USD";
                r["uid"] = new Guid("DCC6910E-5AC4-4F83-B07A-42F599D13758");
            }
            {
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Валюта ЕС";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("BF60E3EB-307A-4117-8D17-F05DDE34A4F0");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     евро        евро        EUR     6C9948AE-684E-479E-8FA4-53AAAB7DF475
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "евро";
                r["ruConditionalSymbol"] = "евро";
                r["conditionalSymbol"] = "EUR";
                r["uid"] = new Guid("6C9948AE-684E-479E-8FA4-53AAAB7DF475");
            }
            {
                // The counting quantities from here to the end of the unit list each hold one unit
                // at times 1. The piece's conditionalSymbol "pc; 1" packs two alternatives into
                // one string.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Штука";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("8474E2AE-D080-4D51-9B4C-EC6923E02ECC");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     штука       шт      pc; 1   738CEE57-B2A8-4EBF-9041-C9B99A86F621
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "штука";
                r["ruConditionalSymbol"] = "шт";
                r["conditionalSymbol"] = "pc; 1";
                r["uid"] = new Guid("738CEE57-B2A8-4EBF-9041-C9B99A86F621");
            }
            {
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Изделие";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("D6CCE516-C902-4A68-821C-265CC03BE107");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1     изделие     изд     NAR     78DFB2E4-751F-47D8-AF0F-33B24D75F91C
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "изделие";
                r["ruConditionalSymbol"] = "изд";
                r["conditionalSymbol"] = "NAR";
                r["uid"] = new Guid("78DFB2E4-751F-47D8-AF0F-33B24D75F91C");
            }
            {
                // The set unit writes no conditionalSymbol, so that column stays DBNull for it.
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Комплект";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("879A2E77-847C-4187-B2B9-8D1BEB0F270E");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1 комплект    компл           C039E3A6-0F1F-453B-8986-0A49FE2502F5
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "комплект";
                r["ruConditionalSymbol"] = "компл";
                r["uid"] = new Guid("C039E3A6-0F1F-453B-8986-0A49FE2502F5");
            }
            {
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Лист";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("618098A4-DF71-455E-929D-F494C84402E5");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1 лист        л.      LEF     DDAA6587-E705-46B2-8A67-CDFF6DC46730
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "лист";
                r["ruConditionalSymbol"] = "л.";
                r["conditionalSymbol"] = "LEF";
                r["uid"] = new Guid("DDAA6587-E705-46B2-8A67-CDFF6DC46730");
            }
            {
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Рулон";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("E26A3010-B0DA-4015-8E95-D481AE1B6A8D");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1 рулон       рул     NPL     AA7CD49A-D607-44F0-8C82-290B7F2F5E51
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "рулон";
                r["ruConditionalSymbol"] = "рул";
                r["conditionalSymbol"] = "NPL";
                r["uid"] = new Guid("AA7CD49A-D607-44F0-8C82-290B7F2F5E51");
            }
            {
                data.Tables["quantities"].Rows.Add(data.Tables["quantities"].NewRow());
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["denomination"] = "Бобина";
                data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["uid"] = new Guid("5470EE23-2FA7-4446-AF18-651F24C4549E");
                quantityId = (int)data.Tables["quantities"].Rows[data.Tables["quantities"].Rows.Count - 1]["id"];
                //1 бобина      боб     NBB     F7AC8C9F-ACBC-4A13-B7E4-6BA85AF0554C
                data.Tables["units"].Rows.Add(data.Tables["units"].NewRow());
                DataRow r = data.Tables["units"].Rows[data.Tables["units"].Rows.Count - 1];
                r["quantity"] = quantityId;
                r["times"] = 1;
                r["denomination"] = "бобина";
                r["ruConditionalSymbol"] = "боб";
                r["conditionalSymbol"] = "NBB";
                r["uid"] = new Guid("F7AC8C9F-ACBC-4A13-B7E4-6BA85AF0554C");
            }
            //Другое
            {
                // Standard properties. Each row gets a fixed uid, a name and a type from
                // PropertyType. The type column is int, so the enum value is stored as its
                // underlying number. id is auto-incremented as in the other tables, so on a
                // freshly built table these 17 rows take ids 0 to 16 in the order written.
                // typedenom and comment stay DBNull for all of them.
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("066841A1-24CA-4E8B-84CF-34CFB9B0FE82");
                dr["denomination"] = "Наименование";
                // Text properties set no subtype, so the subtype column stays DBNull for the three
                // text rows.
                dr["type"] = PropertyType.Text;
            }
            {
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("B61B5373-1FFE-4EBA-AFEF-59631C14158C");
                dr["denomination"] = "Обозначение";
                dr["type"] = PropertyType.Text;
            }
            {
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("FB4402E9-5328-4DB9-ACE8-FB0F65DDCEBC");
                dr["denomination"] = "Товарный знак";
                dr["type"] = PropertyType.Text;
            }
            {
                // Numeric properties carry a unit in subtype, stored as that unit's uid Guid
                // rather than its int id. No relation in CreateDB covers subtype, so the DataSet
                // itself does not check the Guid against the units table.
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("8DE49035-D7E1-4186-ADCE-0C2251420990");
                dr["denomination"] = "Масса нетто";
                dr["type"] = PropertyType.Number;
                // kgguid was assigned in the mass block. That block runs before this one, which
                // the compiler's definite-assignment check also requires.
                dr["subtype"] = kgguid;
            }
            {
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("01E0C588-7452-4857-818E-8197DE3901A8");
                dr["denomination"] = "Масса брутто";
                dr["type"] = PropertyType.Number;
                dr["subtype"] = kgguid;
            }
            {
                // The three overall-dimension properties all use metreguid as their unit.
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("20E26D70-A27A-4E4C-9839-613BAE22F6BB");
                dr["denomination"] = "Габаритная длина";
                dr["type"] = PropertyType.Number;
                dr["subtype"] = metreguid;
            }
            {
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("CAE94782-2879-46A2-95D3-6F7A6540B039");
                dr["denomination"] = "Габаритная ширина";
                dr["type"] = PropertyType.Number;
                dr["subtype"] = metreguid;
            }
            {
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("186C82D7-60B9-4801-BC3F-02C06C34ED47");
                dr["denomination"] = "Габаритная высота";
                dr["type"] = PropertyType.Number;
                dr["subtype"] = metreguid;
            }
            {
                // Agent-typed properties, from here to the end, set no subtype. No relation ties
                // them to the agents table either.
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("39C027C8-8A11-424E-9954-46E961E3D223");
                dr["denomination"] = "Разработчик";
                dr["type"] = PropertyType.Agent;
            }
            {
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("5899C93B-1D12-43FB-8823-C1FC268CE54E");
                dr["denomination"] = "Производитель";
                dr["type"] = PropertyType.Agent;
            }
            {
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("F86F9AAF-5697-4EF2-868A-6BFB93A41278");
                dr["denomination"] = "Поставщик";
                dr["type"] = PropertyType.Agent;
            }
            {
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("4EA68399-E5F1-451B-91B7-B007917FC76B");
                dr["denomination"] = "Импортёр";
                dr["type"] = PropertyType.Agent;
            }
            {
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("5A51EA6A-E97C-43C9-AF84-99E5B7EB2908");
                dr["denomination"] = "Экспортёр";
                dr["type"] = PropertyType.Agent;
            }
            {
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("9D629397-8EC8-4444-BD8F-A05D910BE05D");
                dr["denomination"] = "Розничный продавец";
                dr["type"] = PropertyType.Agent;
            }
            {
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("379E1572-F78A-4BAF-B67D-09D81F6F3E37");
                dr["denomination"] = "Монтажник";
                dr["type"] = PropertyType.Agent;
            }
            {
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("4713545B-A476-4A79-B774-45DC33D961A9");
                dr["denomination"] = "Ремонтник";
                dr["type"] = PropertyType.Agent;
            }
            {
                data.Tables["stdproperties"].Rows.Add(data.Tables["stdproperties"].NewRow());
                DataRow dr = data.Tables["stdproperties"].Rows[data.Tables["stdproperties"].Rows.Count - 1];
                dr["uid"] = new Guid("48169E16-0EDC-41A0-B237-5D0937C30068");
                dr["denomination"] = "Доставщик";
                dr["type"] = PropertyType.Agent;
            }

        }
        /// <summary>
        /// Creates database schema
        /// </summary>
        private void CreateDB()
        {
            // Replaces any previous DataSet, so the old tables, rows and the handlers attached to
            // them go with it. Binding sources that still point at old tables keep showing them
            // until SetupGrids rebinds them.
            data = new DataSet();
            data.Tables.Add("agents");
            // agents has no int id, only a unique uid. No relation in this schema points at
            // agents.
            DataColumn idcol = data.Tables["agents"].Columns.Add("uid", typeof(System.Guid));
            idcol.Unique = true;
            data.Tables["agents"].Columns.Add("denomination", typeof(string));
            data.Tables["agents"].Columns.Add("website", typeof(string));
            data.Tables["agents"].Columns.Add("email", typeof(string));
            data.Tables["agents"].Columns.Add("telephone", typeof(string));
            // TableNewRow fires inside NewRow, so every agent row has a fresh random uid before
            // any caller sees it. Callers that need a known uid, as InitializeDB does, overwrite
            // it afterwards.
            data.Tables["agents"].TableNewRow += new System.Data.DataTableNewRowEventHandler(
             (se, e) =>
             {
                 e.Row["uid"] = Guid.NewGuid();
             }
            );
            data.Tables.Add("quantities");
            // The chained assignment sets Unique, ReadOnly and AutoIncrement all to true.
            // AutoIncrement generates ids from 0 upward, ReadOnly refuses any change to the id
            // once the row is in the table, and Unique lets the column serve as the parent key of
            // quant2unit.
            idcol = data.Tables["quantities"].Columns.Add("id", typeof(int));
            idcol.AutoIncrement = idcol.ReadOnly = idcol.Unique = true;
            idcol = data.Tables["quantities"].Columns.Add("uid", typeof(System.Guid));
            idcol.Unique = true;
            data.Tables["quantities"].Columns.Add("denomination", typeof(string));
            data.Tables.Add("units");
            idcol = data.Tables["units"].Columns.Add("id", typeof(int));
            idcol.AutoIncrement = idcol.ReadOnly = idcol.Unique = true;
            idcol = data.Tables["units"].Columns.Add("uid", typeof(System.Guid));
            idcol.Unique = true;
            // A plain int column. Only the quant2unit relation below makes it a foreign key to
            // quantities.id.
            data.Tables["units"].Columns.Add("quantity", typeof(int));
            data.Tables["units"].Columns.Add("denomination", typeof(string));
            // decimal keeps base-ten factors such as 0.1 and 0.0254 exact, where a double would
            // hold a binary approximation.
            data.Tables["units"].Columns.Add("times", typeof(decimal));
            data.Tables["units"].Columns.Add("ruConditionalSymbol", typeof(string));
            data.Tables["units"].Columns.Add("conditionalSymbol", typeof(string));
            // partorder uid is ReadOnly as well as unique, and this table has no TableNewRow
            // handler. Its uid must therefore be set before the row is added; once the row is in
            // the table the value can no longer change. No relation is declared for parentid.
            data.Tables.Add("partorder");
            idcol = data.Tables["partorder"].Columns.Add("uid", typeof(System.Guid));
            idcol.ReadOnly = idcol.Unique = true;
            data.Tables["partorder"].Columns.Add("denomination", typeof(string));
            data.Tables["partorder"].Columns.Add("parentid", typeof(System.Guid));
            data.Tables.Add("stdproperties");
            // stdproperties has both an auto-increment int id, used by the relations below, and a
            // unique uid, which InitializeDB fills with fixed values.
            idcol = data.Tables["stdproperties"].Columns.Add("id", typeof(int));
            idcol.AutoIncrement = idcol.ReadOnly = idcol.Unique = true;
            idcol = data.Tables["stdproperties"].Columns.Add("uid", typeof(System.Guid));
            idcol.Unique = true;
            data.Tables["stdproperties"].Columns.Add("denomination", typeof(string));
            // type holds PropertyType values as int. subtype holds a Guid, which InitializeDB uses
            // for a unit's uid on numeric properties.
            data.Tables["stdproperties"].Columns.Add("type", typeof(int));
            data.Tables["stdproperties"].Columns.Add("subtype", typeof(System.Guid));
            data.Tables["stdproperties"].Columns.Add("typedenom", typeof(string));
            data.Tables["stdproperties"].Columns.Add("comment", typeof(string));
            // productsets has an auto-increment id, but its uid column is not marked unique and
            // gets no automatic value.
            data.Tables.Add("productsets");
            idcol = data.Tables["productsets"].Columns.Add("id", typeof(int));
            idcol.AutoIncrement = idcol.ReadOnly = idcol.Unique = true;
            data.Tables["productsets"].Columns.Add("uid", typeof(System.Guid));
            data.Tables["productsets"].Columns.Add("denomination", typeof(string));
            // Each propertysets row pairs a product set with a standard property. The relations
            // below check both columns against their parents.
            data.Tables.Add("propertysets");
            idcol = data.Tables["propertysets"].Columns.Add("id", typeof(int));
            idcol.AutoIncrement = idcol.ReadOnly = idcol.Unique = true;
            data.Tables["propertysets"].Columns.Add("propertyid", typeof(int));
            data.Tables["propertysets"].Columns.Add("productset", typeof(int));
            // Value rows carry one column per value kind (string, decimal, bool, Guid) alongside
            // the productset and propertyid pair they belong to.
            data.Tables.Add("productpropvalues");
            idcol = data.Tables["productpropvalues"].Columns.Add("id", typeof(int));
            idcol.AutoIncrement = idcol.ReadOnly = idcol.Unique = true;
            data.Tables["productpropvalues"].Columns.Add("productset", typeof(int));
            data.Tables["productpropvalues"].Columns.Add("propertyid", typeof(int));
            data.Tables["productpropvalues"].Columns.Add("stringvalue", typeof(string));
            data.Tables["productpropvalues"].Columns.Add("decvalue", typeof(decimal));
            data.Tables["productpropvalues"].Columns.Add("boolvalue", typeof(bool));
            data.Tables["productpropvalues"].Columns.Add("refvalue", typeof(System.Guid));

            // Adding a relation also creates constraints. A UniqueConstraint is placed on the
            // parent column and a ForeignKeyConstraint on the child, whose default delete and
            // update rules are Cascade. A unit may then only hold an existing quantity id or
            // DBNull, and deleting a quantity deletes its units. On a fresh catalogue, deleting
            // length (id 2) would remove its nine units.
            data.Relations.Add("quant2unit",
                data.Tables["quantities"].Columns["id"],
                data.Tables["units"].Columns["quantity"]);
            // Deleting a standard property cascades to the propertysets rows that list it, and
            // through propval2propid to the value rows for it.
            data.Relations.Add("prop2propset",
                data.Tables["stdproperties"].Columns["id"],
                data.Tables["propertysets"].Columns["propertyid"]);
            // Deleting a product set cascades to its propertysets rows, and through
            // propval2prodset to its value rows.
            data.Relations.Add("prod2propset",
                data.Tables["productsets"].Columns["id"],
                data.Tables["propertysets"].Columns["productset"]);
            data.Relations.Add("propval2prodset",
                data.Tables["productsets"].Columns["id"],
                data.Tables["productpropvalues"].Columns["productset"]);
            // Value rows are bound by three foreign keys at once: to productsets, to stdproperties
            // and, through the pair relation below, to propertysets.
            data.Relations.Add("propval2propid",
                data.Tables["stdproperties"].Columns["id"],
                data.Tables["productpropvalues"].Columns["propertyid"]);

            // The two-column relation puts a unique constraint on the pair (productset,
            // propertyid) in propertysets, so a product set can list a given property only once. A
            // value row must match an existing pair; for example, a value with productset 3 and
            // propertyid 5 needs a propertysets row (3, 5). Removing that row cascades to its
            // values.
            data.Relations.Add("propval2propset",
                new System.Data.DataColumn[] {
                    data.Tables["propertysets"].Columns["productset"],
                    data.Tables["propertysets"].Columns["propertyid"]
                },
                new System.Data.DataColumn[] {
                    data.Tables["productpropvalues"].Columns["productset"],
                    data.Tables["productpropvalues"].Columns["propertyid"]
                }
            );
            // An expression column computed from the parent stdproperties row. It can only be
            // added after prop2propset exists, because the expression names that relation. The
            // value is read-only, follows renames of the parent, and is DBNull when propertyid has
            // no parent.
            data.Tables["propertysets"].Columns.Add("propertyname", typeof(string),
                "Parent(prop2propset).denomination");

            // filter rows each name one property and hold a string, two decimal values lvalue and
            // rvalue, and a bool. prop2filter makes propertyid a foreign key, so deleting a
            // property cascades to its filter rows.
            data.Tables.Add("filter");
            idcol = data.Tables["filter"].Columns.Add("id", typeof(int));
            idcol.AutoIncrement = idcol.ReadOnly = idcol.Unique = true;
            data.Tables["filter"].Columns.Add("propertyid", typeof(int));
            data.Tables["filter"].Columns.Add("stringvalue", typeof(string));
            data.Tables["filter"].Columns.Add("lvalue", typeof(decimal));
            data.Tables["filter"].Columns.Add("rvalue", typeof(decimal));
            data.Tables["filter"].Columns.Add("boolvalue", typeof(bool));
            data.Relations.Add("prop2filter",
                data.Tables["stdproperties"].Columns["id"],
                data.Tables["filter"].Columns["propertyid"]);
        }
        private void FollowProduct(object sender, EventArgs e)
        {
            // CurrentRow returns null rather than throwing when the product list is empty or its
            // position is stale.
            DataRowView product = CurrentRow(productSource);
            // The boxed id is turned into text by the string concatenation. Product id 3 gives
            // "productset=3". With no current product the filter becomes "productset=-1", which
            // matches no row, because ids generated by these columns start at 0 and rise.
            productPropertySetSource.Filter = "productset=" + (product == null ? -1 : product["id"]);
            // Called directly so the value list follows the new property-set list in the same
            // step, whether or not a position event fires for the narrowed list. The sender and e
            // arguments are passed through unused.
            FollowPropertySet(sender, e);
        }
        private void FollowPropertySet(object sender, EventArgs e)
        {
            DataRowView set = CurrentRow(productPropertySetSource);
            // The filter uses the same column pair as the propval2propset relation, so only the
            // values under the current property-set row show. A set row with productset 3 and
            // propertyid 5 gives "productset=3 AND propertyid=5". With no current set the filter
            // "productset=-1" shows nothing.
            productPropertyValuesSource.Filter = set == null ? "productset=-1" :
                "productset=" + set["productset"] + " AND propertyid=" + set["propertyid"];
        }
        private void FollowProperty(object sender, EventArgs e)
        {
            // A filter row still being typed already holds the previous propertyid. Committing it
            // before the filter changes stops it from disappearing under the new filter while it
            // is still open in the grid.
            EndFilterEdit();
            DataRowView property = CurrentRow(propertySource);
            // DefaultValue fills propertyid for every filter row created afterwards, including the
            // grid's new-row line, so the user never types the id. The next line reads the same
            // value back, which keeps the default and the filter in step: property id 4 gives
            // "propertyid=4". With no property the default becomes -1, which matches no
            // stdproperties id, so prop2filter would refuse a row added then.
            data.Tables["filter"].Columns["propertyid"].DefaultValue = property == null ? -1 : property["id"];
            filterSource.Filter = "propertyid=" + data.Tables["filter"].Columns["propertyid"].DefaultValue;
        }
        /// <summary>
        /// Commits the filter row being typed, as .NET does when Enter or another property leaves it.
        /// Mono's grid keeps its new-row flag after the list changes, and then shows no new row.
        /// </summary>
        private void EndFilterEdit()
        {
            // EndEdit commits filterSource's pending item into the table. The RowChanged handler
            // wired in SetupGrids then reruns GetResultTable.
            filterSource.EndEdit();
            // NonPublic together with Instance lets GetField reach a private instance field. Where
            // DataGridView has no field of that name, GetField returns null and the
            // null-conditional operator skips SetValue, so the call does nothing there.
            typeof(DataGridView).GetField("new_row_editing", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.SetValue(valueGrid, false);
        }
        /// <summary>Mono's Current throws while a replaced list still has the old position.</summary>
        internal static DataRowView CurrentRow(BindingSource source)
        {
            // Checks the position against both ends before indexing. An empty list has Position -1
            // and Count 0, and a replaced list can still report position 5 with only 3 items; both
            // return null. The as cast also yields null if the item is not a DataRowView.
            return source.Position >= 0 && source.Position < source.Count ? source[source.Position] as DataRowView : null;
        }
        /// <summary>
        /// Sets up proper views on form's DataGridView controls
        /// </summary>
        private void SetupGrids()
		{
			// AcceptChanges marks every row Unchanged and drops rows marked deleted, so row states
			// from here on reflect only later edits. It raises RowChanged with the Commit action.
			// Running it before the filter handlers are attached below keeps it from triggering
			// GetResultTable.
			data.Tables["agents"].AcceptChanges();
			data.Tables["quantities"].AcceptChanges();
			data.Tables["units"].AcceptChanges();
			data.Tables["partorder"].AcceptChanges();
			data.Tables["stdproperties"].AcceptChanges();
			data.Tables["productsets"].AcceptChanges();
			data.Tables["propertysets"].AcceptChanges();
			data.Tables["productpropvalues"].AcceptChanges();
            data.Tables["filter"].AcceptChanges();

			// The chained assignment clears both child sources before productSource is rebound, so
			// neither child still lists a table from the previous DataSet while the parent
			// changes.
			productPropertyValuesSource.DataSource = productPropertySetSource.DataSource = null;
			// productSource drives the chain. Its current row sets the property-set filter in
			// FollowProduct.
			productSource.DataSource = data.Tables["productsets"];
			// Mono has no list over a relation of an empty parent and loses its position when a
			// chained list changes: the child sources filter the plain tables by the parent's
			// current row (FollowProduct, FollowPropertySet, FollowProperty).
			productPropertySetSource.DataSource = data.Tables["propertysets"];
			// Bound to the plain table too. FollowPropertySet narrows it by filter.
			productPropertyValuesSource.DataSource = data.Tables["productpropvalues"];
			// Run once by hand so both child filters match the current product at start, or show
			// nothing when there are no products. Null arguments are fine because the handlers
			// never read them.
			FollowProduct(null, null);
			// Bound through the DataSet plus a DataMember naming the table. It still shows the
			// stdproperties rows.
			propertySource.DataSource = data;
			propertySource.DataMember = "stdproperties";
            filterSource.DataSource = data.Tables["filter"]; // filtered by FollowProperty, as above
            // Also sets the filter table's propertyid default and commits any pending filter row,
            // as FollowProperty always does.
            FollowProperty(null, null);
            // The grid is bound, given AutoGenerateColumns true, unbound and rebound so it builds
            // its columns from stdproperties once. AutoGenerateColumns is then turned off so later
            // rebinding does not add columns again.
            propertyGrid.DataSource = propertySource;
			// The chained assignment disables both the new-row line and user deletion, so this
			// grid cannot add or remove standard properties.
			propertyGrid.AllowUserToAddRows = propertyGrid.AllowUserToDeleteRows = false;
			propertyGrid.AutoGenerateColumns = true;
			propertyGrid.DataSource = null; // Mono regenerates the columns only on a new source
			propertyGrid.DataSource = propertySource;
			propertyGrid.AutoGenerateColumns = false;
			// Single full-row selection makes the grid's current row, and with it
			// propertySource.Position, name exactly one property.
			propertyGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			propertyGrid.MultiSelect = false;
            // The header texts and the flag array are passed in parallel, one entry per column
            // position.
            ValueForm.SetupGridHeader(propertyGrid, new string[]{"показ.","обяз.","",
				null,"Наименование",null,null,"Наименование типа", "Комментарий"},
				new bool[]{false,false,true,true,true,true,true,true,true});

            // valueGrid edits the filter rows of the current property. FollowProperty keeps
            // filterSource narrowed to that property's id, and new rows typed here take that id
            // from the column's DefaultValue.
            valueGrid.DataSource = filterSource;

            // Attached after the AcceptChanges calls above, so those commits do not fire it. From
            // here on, every added, changed or committed filter row reruns GetResultTable.
            data.Tables["filter"].RowChanged += new DataRowChangeEventHandler(
                (e, n) => { GetResultTable(); });
            // RowDeleted fires after Delete has marked the row Deleted, so GetResultTable runs
            // while that row is still in the table in the Deleted state.
            data.Tables["filter"].RowDeleted += new DataRowChangeEventHandler(
                (e, n) => { GetResultTable(); });
            mainGrid.RowHeadersWidth = 25;
            visibleProps.Clear(); obligatoryProps.Clear(); exportProds.Clear(); // choices of the replaced catalogue, a pending tick included
            // Builds the result once at setup, before any filter row event has fired.
            GetResultTable();
        }
    }
}
