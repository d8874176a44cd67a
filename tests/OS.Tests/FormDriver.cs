/*
 * Drives Form1 through its own buttons while it is shown, so tests see what a user would. Click
 * runs a WinForms timer during the button's handler that closes every other open form and records
 * its text, which lets modal message boxes return. Parse writes rows built by Row into one temp
 * register file and loads it; Sql reads and seeds the same database the form defaults to.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Npgsql;

namespace OS.Tests
{
    /// <summary>
    /// Drives Form1 as a user does: a shown form, its fields and check boxes, its buttons. Every
    /// message box that a click raises is closed here, and its text kept in Boxes.
    /// </summary>
    sealed class FormDriver : IDisposable
    {
        public const string Unp = "100000001", UnpDop = "Филиал";
        /// <summary>
        /// Column order here is the register's header order and the index order of Clean and Row.
        /// </summary>
        static readonly string[] Columns = "UNP UNP_dop CodePodr Ninv Naim Shifr Norma Datavv StoimV StoimAm StoimVM StoimAmM SumIznos TN Metod KoefPoprav KoefUskor Mesto Dpostr NormSrok PriznNach Status KS KZ Leasing CodeOpP Zoloto Serebro Platina Palladii".Split(' ');
        /// <summary>
        /// Index 3, Ninv, is left blank for Row to fill; the other values match the reference rows
        /// the tests lay.
        /// </summary>
        static readonly string[] Clean = { Unp, UnpDop, "813", "", "Станок токарный", "A1", "12.5", "05.03.2019", "2000", "2000", "0", "0", "500", "7", "Линейный", "1", "1", "Цех", "2018", "8", "1", "1", "1", "1", "0", "10", "0", "0", "0", "0" };

        public readonly Form1 Form = new Form1();
        public readonly List<string> Boxes = new List<string>();
        /// <summary>
        /// One temp file is overwritten by every Parse and deleted in Dispose.
        /// </summary>
        readonly string register = Path.GetTempFileName();

        public FormDriver()
        {
            // Showing the form and pumping messages creates its controls before any test touches
            // them.
            Form.Show();
            Application.DoEvents();
        }

        public string this[string control]
        {
            // Looks up top-level controls by name; a name not found gives null and so a
            // NullReferenceException.
            get { return Form.Controls[control].Text; }
            set { Form.Controls[control].Text = value; }
        }

        /// <summary>The rows that the form holds, as parsed and repaired.</summary>
        public DataTable Table
        {
            // Reads Form1's private datatable field by reflection.
            get { return (DataTable)typeof(Form1).GetField("datatable", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form); }
        }

        public void Check(params string[] checkBoxes)
        {
            foreach (string name in checkBoxes) ((CheckBox)Form.Controls[name]).Checked = true;
        }

        public void Click(string button)
        {
            // PerformClick blocks while a modal box is open; this timer still ticks inside the
            // box's message loop and closes it.
            using (Timer closer = new Timer { Interval = 50 })
            {
                closer.Tick += delegate
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != Form).ToList())
                    {
                        // A box that keeps its message in msgbox_text is recorded by that field,
                        // any other form by its caption.
                        FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        Boxes.Add(text == null ? box.Text : (string)text.GetValue(box));
                        box.Close();
                    }
                };
                closer.Start();
                ((Button)Form.Controls[button]).PerformClick();
            }
            // Pumps messages left pending after the handler returns.
            Application.DoEvents();
        }

        /// <summary>A register row: a clean asset with this Ninv, changed by "Column=value" pairs.</summary>
        public static string[] Row(string ninv, params string[] changes)
        {
            // Cloned so Clean itself is never changed; a column name not in Columns gives index −1
            // and throws.
            string[] row = (string[])Clean.Clone();
            row[3] = ninv;
            foreach (string change in changes)
                row[Array.IndexOf(Columns, change.Split('=')[0])] = change.Split('=')[1];
            return row;
        }

        /// <summary>Writes the rows as a Windows-1251 register and reads it with Parse_file_button2.</summary>
        public void Parse(params string[][] rows)
        {
            // The first line is the tab-separated header, then one line per row, encoded in code
            // page 1251.
            File.WriteAllLines(register, new[] { string.Join("\t", Columns) }.Concat(rows.Select(r => string.Join("\t", r))), Encoding.GetEncoding(1251));
            this["Parse_file_textBox1"] = register;
            Click("Parse_file_button2");
        }

        public void Dispose()
        {
            Form.Dispose();
            File.Delete(register);
        }

        /// <summary>Runs SQL on the form's default database; values go in as @p0, @p1, ...</summary>
        public static List<object[]> Sql(string sql, params object[] values)
        {
            // Port 51510 is the port the tests use for a working connection.
            using (NpgsqlConnection conn = new NpgsqlConnection("Server=localhost;Port=51510;User Id=OS;Database=OS"))
            using (NpgsqlCommand command = new NpgsqlCommand(sql, conn))
            {
                // Values bind by position as p0, p1 and so on; a statement with no result set
                // returns an empty list.
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("p" + i, values[i]);
                conn.Open();
                List<object[]> rows = new List<object[]>();
                using (NpgsqlDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                return rows;
            }
        }
    }
}
