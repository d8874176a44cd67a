/*
 * Reads a tab-separated text file into a DataTable, runs a fixed series of checks and optional
 * repairs on it, partly against a PostgreSQL database, and then inserts its rows into tbobjos,
 * tbdrmetobj and tbamortos. The table lives in one shared field: parsing creates it, the checks
 * read it and may rewrite cells or replace it with a sorted copy, and loading, the log refresh and
 * the date update use whatever it then holds. The expected order is choose a file, parse it, run
 * the checks with any repair boxes ticked, then load. Every database call goes through the shared
 * connection, and each call opens the connection just before its statement and closes it right
 * after. In the loading statements, text cells travel as untyped parameters and numeric cells are
 * written into the SQL as invariant-culture literals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Npgsql;
using NpgsqlTypes;

namespace OS
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Shared by every handler. It stays null until a parse runs, so the checks, loads, refresh
        /// and date update throw before that, and each method's catch handles the exception.
        /// Test_Ninv_FILE replaces it with a sorted copy, so every later step, and the row numbers
        /// in later messages, follow that order.
        /// </summary>
        DataTable datatable;
        /// <summary>
        /// Every database method uses this one connection and wraps each statement in its own Open
        /// and Close. Open on a connection that is already open throws, so each catch also closes
        /// it and the next method can open it again.
        /// </summary>
        NpgsqlConnection conn;
        public Form1()
        {
            InitializeComponent();
            // Built from the text boxes' designer defaults. Edits to those boxes take effect only
            // after the conn button rebuilds the connection.
            conn = new NpgsqlConnection("Server=" + Server_textBox1.Text + ";Port=" + Port_textBox1.Text + ";User Id=" + User_textBox1.Text + ";Password=" + Password_textBox1.Text + ";Database=" + Database_textBox1.Text + ";");
        }

        private void Conn_button1_Click(object sender, EventArgs e)
        {
            try
            {
                // If the constructor throws, the assignment never happens and the previous
                // connection stays in use. Nothing is opened here, so a wrong server or password
                // only shows up at the first check or load.
                conn = new NpgsqlConnection("Server=" + Server_textBox1.Text + ";Port=" + Port_textBox1.Text + ";User Id=" + User_textBox1.Text + ";Password=" + Password_textBox1.Text + ";Database=" + Database_textBox1.Text + ";");
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
        }
        private void Parse_file_button1_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog openFileDialog = new OpenFileDialog())
                {
                    // The filter is a description and a pattern separated by the bar, so only .txt
                    // files are listed.
                    openFileDialog.Filter = "*.txt | *.txt";

                    // Only the path is stored here. The file is read when the second parse button
                    // is pressed, and cancelling keeps the previous path.
                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                        Parse_file_textBox1.Text = openFileDialog.FileName;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
        }
        private void Parse_file_button2_Click(object sender, EventArgs e)
        {
            StreamReader streamreader = null;
            try
            {
                // The table is replaced before any reading. A parse that fails partway leaves a
                // partly filled table in the field, and the earlier table is gone.
                datatable = new DataTable();
                // Code page 1251 is the Windows Cyrillic encoding, so the bytes are decoded in
                // that code page and not as UTF-8. An empty path or a missing file throws into the
                // catch.
                streamreader = new StreamReader(Parse_file_textBox1.Text, Encoding.GetEncoding(1251));
                char[] delimiter = new char[] { '\t' };
                // The first line is the header, and each tab-separated name becomes a string
                // column. An empty file returns null here and the NullReferenceException is
                // caught. A repeated name throws when its column is added.
                string[] fieldNames = streamreader.ReadLine().Split(delimiter);
                foreach (string headername in fieldNames)
                {
                    datatable.Columns.Add(headername);
                }
                // Peek returns -1 at the end of the stream, which ends the loop.
                while (streamreader.Peek() > 0)// цикл построчного чтения до конца файла
                {
                    DataRow row = datatable.NewRow();
                    // Fields map to columns by position. A line with more fields than there are
                    // columns makes the ItemArray assignment throw, and the parse stops at that
                    // line.
                    row.ItemArray = streamreader.ReadLine().Split(delimiter);
                    datatable.Rows.Add(row);
                }
                Parse_file_richTextBox1.Clear();
                // The rows are printed only when Show_RE is ticked. Refresh_log_button1_Click
                // prints the same layout whether or not the box is ticked.
                if (Show_RE_checkBox1.Checked)
                {
                    foreach (DataRow dr in datatable.Rows)
                    {
                        // Row 0 gets no leading line break, so the box does not start with an
                        // empty line. Row numbers are zero-based positions in the table.
                        if (datatable.Rows.IndexOf(dr) == 0)
                            Parse_file_richTextBox1.AppendText("                                ----Row No: " + datatable.Rows.IndexOf(dr).ToString() + "----");
                        else
                            Parse_file_richTextBox1.AppendText("\r\n                               ----Row No: " + datatable.Rows.IndexOf(dr).ToString() + "----");
                        foreach (DataColumn dc in datatable.Columns)
                        {
                            // Each field line shows the column name and the cell text, and a
                            // DBNull cell shows as empty.
                            Parse_file_richTextBox1.AppendText("\r\n" + dc.ColumnName + ": " + dr[dc].ToString());
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
            finally
            {
                // The file is closed also when a line fails to parse.
                if (streamreader != null) streamreader.Close();
            }
        }

        /// <summary>
        /// Each check catches its own exceptions and closes the connection, so one failing check
        /// does not stop the rest. A check run before a file is parsed fails on the null datatable.
        /// </summary>
        private void Test_data_button1_Click(object sender, EventArgs e)
        {
            // Only this box is cleared, so the report shows just this run. Load_data_richTextBox1
            // keeps its repair log across runs until Clear_load_data is pressed.
            Test_data_richTextBox1.Clear();
            Test_CodePodr_DB_1();
            Test_CodePodr_DB_2();
            // Test_Ninv_DB runs before the file check, so any numbers it replaces are then tested
            // for duplicates and length in the sorted passes.
            Test_Ninv_DB();
            Test_Ninv_FILE();
            Test_Shifr_DB();
            // Runs before Test_Norma_FILE, so when its box is ticked the Norma check compares
            // against NormSrok values already taken from tbgrvidos.
            Repair_NormSrok_DB();
            Test_Norma_FILE();
            Test_Datavv_FILE();
            Test_StoimAm_FILE();
            Test_TN_DB();
            Test_PriznNach_FILE();
            Test_CodeOpP_DB();
        }
        /// <summary>
        /// Checks only the three form fields, not the file: exactly one tbpodr row must match UNP,
        /// UNP_dop and CodePodr. Zero matches and several matches both print the error line.
        /// </summary>
        private void Test_CodePodr_DB_1()
        {
            try
            {
                conn.Open();
                NpgsqlCommand command1 = new NpgsqlCommand("SELECT COUNT(*) FROM \"OS\".tbpodr WHERE unp = @unp AND unp_dop = @unp_dop AND codepodr = @codepodr", conn);
                // Each value goes as an untyped text parameter, and the server converts it to the
                // type of the column it is compared with.
                command1.Parameters.Add(TextParameter("unp", UNP_textBox1.Text));
                command1.Parameters.Add(TextParameter("unp_dop", UNP_dop_textBox1.Text));
                command1.Parameters.Add(TextParameter("codepodr", CodePodr_textBox1.Text));
                NpgsqlDataReader reader1 = command1.ExecuteReader();
                // COUNT(*) always returns one row, so the loop body runs once.
                while (reader1.Read())
                    if (Convert.ToInt32(reader1[0]) == 1)
                        Test_data_richTextBox1.AppendText("0. Проверка CodePodr в базе из программы -> ОК...\n");
                    else
                        Test_data_richTextBox1.AppendText("0. Проверка CodePodr в базе из программы -> ОШИБКА...\n");
                conn.Close();
            }
            catch (Exception error)
            {
                MessageBox.Show("0. Проверка CodePodr в базе из программы -> ОШИБКА...\n" + error.ToString());
                conn.Close();
            }
        }
        /// <summary>
        /// For each row, the three values are collected as the columns are visited in header order,
        /// and the query runs on the column that completes the set. If any of the three columns is
        /// absent from the file, no row is queried and only the header line appears.
        /// </summary>
        private void Test_CodePodr_DB_2()
        {
            try
            {
                Test_data_richTextBox1.AppendText("1. Проверка CodePodr в базе из файла -> ...\n");
                foreach (DataRow dr in datatable.Rows)
                {
                    string unp = "-666";
                    string unp_dop = "-666";
                    // The variables are declared inside the row loop, so every row starts with all
                    // three unset.
                    int codepodr = -666;
                    foreach (DataColumn dc in datatable.Columns)
                    {
                        if (dc.ColumnName == "UNP")
                            unp = dr[dc].ToString();
                        if (dc.ColumnName == "UNP_dop")
                            unp_dop = dr[dc].ToString();
                        // CodePodr is converted to int before the query. A non-numeric cell throws
                        // and ends the whole check, not just that row.
                        if (dc.ColumnName == "CodePodr")
                            codepodr = Convert.ToInt32(dr[dc]);
                        // Resetting after the query allows at most one query per row, because a
                        // table cannot hold two columns with the same name.
                        if ((unp != "-666") && (unp_dop != "-666") && (codepodr != -666))
                        {
                            // это будет передано в БАЗУ
                            conn.Open();
                            // codepodr is written into the SQL text. As an int, it can only
                            // contribute digits and a sign.
                            NpgsqlCommand command1 = new NpgsqlCommand("SELECT COUNT(*) FROM \"OS\".tbpodr WHERE unp = @unp AND unp_dop = @unp_dop AND codepodr =" + codepodr.ToString(), conn);
                            command1.Parameters.Add(TextParameter("unp", unp));
                            command1.Parameters.Add(TextParameter("unp_dop", unp_dop));
                            NpgsqlDataReader reader1 = command1.ExecuteReader();
                            // dr[dc] here is the cell of whichever of the three columns comes last
                            // in the header. With a header UNP, UNP_dop, CodePodr it prints the
                            // CodePodr value.
                            while (reader1.Read())
                                if (Convert.ToInt32(reader1[0]) != 1)
                                    Test_data_richTextBox1.AppendText(
                                        "                                  -> -> " + dr[dc].ToString() + " != 1 (" +
                                        datatable.Rows.IndexOf(dr).ToString() + " строка)\n"
                                    );
                            conn.Close();
                            unp = "-666";
                            unp_dop = "-666";
                            codepodr = -666;
                        }
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("1. Проверка CodePodr в базе из файла -> ...\n" + error.ToString());
                conn.Close();
            }
        }
        /// <summary>
        /// Flags file inventory numbers that already exist in tbobjos for the UNP and UNP_dop typed
        /// on the form, not the values in the file's rows. With Repair_Ninv ticked, each hit is
        /// replaced by a random number and logged to the load box.
        /// </summary>
        private void Test_Ninv_DB()
        {
            try
            {
                Test_data_richTextBox1.AppendText("2. Проверка Ninv в базе -> ...\n");
                // One Random serves the whole check, so all replacements draw from one sequence
                // instead of reseeding for each row.
                Random rand = new Random();
                foreach (DataRow dr in datatable.Rows)
                {
                    foreach (DataColumn dc in datatable.Columns)
                    {
                        if (dc.ColumnName == "Ninv")
                        {
                            conn.Open();
                            NpgsqlCommand command1 = new NpgsqlCommand("SELECT COUNT(*) FROM \"OS\".tbobjos WHERE unp = @unp AND unp_dop = @unp_dop AND ninv = @ninv", conn);
                            command1.Parameters.Add(TextParameter("unp", UNP_textBox1.Text));
                            command1.Parameters.Add(TextParameter("unp_dop", UNP_dop_textBox1.Text));
                            command1.Parameters.Add(TextParameter("ninv", dr[dc].ToString()));
                            NpgsqlDataReader reader1 = command1.ExecuteReader();
                            // Any count above zero is reported, so a single existing row is enough
                            // to flag the number.
                            while (reader1.Read())
                                if (Convert.ToInt32(reader1[0]) > 0)
                                {
                                    Test_data_richTextBox1.AppendText("                                -> -> " + dr[dc].ToString() + " > 1 (" + datatable.Rows.IndexOf(dr).ToString() + " строка)\n");
                                    if (Repair_Ninv_checkBox1.Checked)
                                    {
                                        string closedDr = dr[dc].ToString();
                                        // rand.Next(999999) returns 0 to 999998. The loop only
                                        // guarantees that the new number differs from the cell's
                                        // old value. It is not compared with other rows or with
                                        // the database; Test_Ninv_FILE later catches equal values
                                        // within the file.
                                        int randNum = rand.Next(999999);
                                        while (true)
                                        {
                                            if (dr[dc].ToString() == randNum.ToString())
                                                randNum = rand.Next(999999);
                                            else
                                            {
                                                // Assigning an int to a string column stores its
                                                // text form, so later string comparisons work on
                                                // that text.
                                                dr[dc] = randNum;
                                                break;
                                            }
                                        }
                                        string openedDr = dr[dc].ToString();
                                        Load_data_richTextBox1.AppendText("Repair_Ninv_DB: " + closedDr + " ->-> " + openedDr + " (" + datatable.Rows.IndexOf(dr).ToString() + " строка)\n");
                                    }
                                }
                            conn.Close();
                        }
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("2. Проверка Ninv в базе -> ...\n" + error.ToString());
                conn.Close();
            }
        }
        /// <summary>
        /// Sorts the table by Ninv so that equal numbers become neighbours, then compares each
        /// row's value with the previous row's. It also rewrites non-numeric numbers when
        /// Ninv_!isDouble is ticked and flags values longer than ten characters.
        /// </summary>
        private void Test_Ninv_FILE()
        {
            try
            {
                // Six passes, each re-sorting. A random replacement that lands next to an equal
                // value is caught in the following pass. A duplicate produced in the sixth pass is
                // left as it is. One Random serves all passes, so each pass draws new numbers.
                Random rand = new Random();
                for (int i = 0; i < 6; i++)
                {
                    // This header line is written once per pass, so the report shows it six times.
                    Test_data_richTextBox1.AppendText("  2.1 Проверка Ninv в файле -> ...\n");
                    // prow holds the previous row's Ninv as text and starts over in each pass.
                    string prow = "-666";
                    /// отсортирую по возрастанию для удобства
                    DataView dv = datatable.DefaultView;
                    // The column holds strings, so the order is textual: "10" sorts before "9".
                    // Equal strings still end up next to each other, which is all the duplicate
                    // test needs.
                    dv.Sort = "Ninv ASC";
                    // ToTable copies the view into a new table and the field now points to it, so
                    // every later step, including loading, sees the rows in this order. If there
                    // is no Ninv column, the sort throws and the catch ends all passes.
                    datatable = dv.ToTable();
                    // конец сортировки
                    foreach (DataRow dr in datatable.Rows)
                    {
                        foreach (DataColumn dc in datatable.Columns)
                        {
                            if (dc.ColumnName == "Ninv")
                            {
                                double check;                                
                                // The numeric test accepts anything double.TryParse takes in the
                                // current culture. When the box is unticked, non-numeric values
                                // pass unchanged. The replacement here is not compared with any
                                // other value, so a clash is left for a later pass to find.
                                if ((!double.TryParse(dr[dc].ToString(), out check)) && (Rr_Ninv_isDouble_checkBox1.Checked == true))
                                {
                                    int randNum = rand.Next(999999);
                                    Load_data_richTextBox1.AppendText("Repair_Ninv_FILE: " + dr[dc].ToString() + " ->-> " + randNum.ToString() + " (" + datatable.Rows.IndexOf(dr).ToString() + " строка)\n");
                                    dr[dc] = randNum;
                                }
                                // Since the rows are sorted, a value equal to the previous row's
                                // is a duplicate. Without repair, three equal values report the
                                // second and the third. With repair, the second becomes a random
                                // number and prow takes that number, so the third is caught only
                                // in the next pass, after re-sorting.
                                if (dr[dc].ToString() == prow.ToString())
                                {
                                    Test_data_richTextBox1.AppendText("                                  -> -> " + dr[dc].ToString() + " > 1 (" + datatable.Rows.IndexOf(dr).ToString() + " строка)\n");
                                    if (Repair_Ninv_checkBox1.Checked)
                                    {
                                        int randNum = rand.Next(999999);
                                        while (true)
                                        {
                                            if (dr[dc].ToString() == randNum.ToString()) randNum = rand.Next(999999);
                                            else { dr[dc] = randNum; break; }
                                        }
                                        Load_data_richTextBox1.AppendText("Repair_Ninv_FILE: " + prow.ToString() + " ->-> " + dr[dc].ToString() + " (" + datatable.Rows.IndexOf(dr).ToString() + " строка)\n");
                                    }
                                    prow = dr[dc].ToString();
                                }
                                else prow = dr[dc].ToString();
                                // Length counts characters of the text form: an 11-character value
                                // is flagged and a 10-character one passes.
                                if (dr[dc].ToString().Length > 10)
                                {
                                    Test_data_richTextBox1.AppendText("                                  -> -> " + dr[dc].ToString() + " > 10 символов (" + datatable.Rows.IndexOf(dr).ToString() + " строка)\n");
                                    if (Repair_Ninv_checkBox1.Checked)
                                    {
                                        int randNum = rand.Next(999999);
                                        while (true)
                                        {
                                            if (dr[dc].ToString() == randNum.ToString()) randNum = rand.Next(999999);
                                            else { dr[dc] = randNum; break; }
                                        }
                                        // prow was set to this row's value just before, so the log
                                        // shows the value being replaced.
                                        Load_data_richTextBox1.AppendText("Repair_Ninv_FILE: " + prow.ToString() + " ->-> " + dr[dc].ToString() + " (" + datatable.Rows.IndexOf(dr).ToString() + " строка)\n");
                                    }
                                    prow = dr[dc].ToString();
                                }
                                else prow = dr[dc].ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("  2.1 Проверка Ninv в файле -> ...\n" + error.ToString());
            }
        }
        /// <summary>
        /// Each file Shifr must match exactly one tbgrvidos row. Unlike the Ninv and TN checks,
        /// this lookup does not use the form's UNP.
        /// </summary>
        private void Test_Shifr_DB()
        {
            try
            {
                Test_data_richTextBox1.AppendText("3 Проверка Shifr в базе -> ...\n");
                foreach (DataRow dr in datatable.Rows)
                {
                    foreach (DataColumn dc in datatable.Columns)
                    {
                        if (dc.ColumnName == "Shifr")
                        {
                            conn.Open();
                            NpgsqlCommand command1 = new NpgsqlCommand("SELECT COUNT(*) FROM \"OS\".tbgrvidos WHERE shifr = @shifr", conn);
                            command1.Parameters.Add(TextParameter("shifr", dr[dc].ToString()));
                            NpgsqlDataReader reader1 = command1.ExecuteReader();
                            while (reader1.Read())
                                if (Convert.ToInt32(reader1[0]) != 1)
                                    Test_data_richTextBox1.AppendText("                                  -> -> " + dr[dc].ToString() + " != 1 (" + datatable.Rows.IndexOf(dr).ToString() + " строка)\n");
                            conn.Close();
                        }
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("3 Проверка Shifr в базе -> ...\n" + error.ToString());
                conn.Close();
            }
        }
        /// <summary>
        /// Does nothing unless Rr_NormSrok is ticked. For each row, it reads normsrok for the row's
        /// Shifr from tbgrvidos and writes it into the NormSrok cell.
        /// </summary>
        private void Repair_NormSrok_DB()
        {
            try
            {
                if (Repair_NormSrok_checkBox1.Checked)
                {
                    Test_data_richTextBox1.AppendText("4 Восстановление NormSrok в базе -> ...\n");
                    foreach (DataRow dr in datatable.Rows)
                    {
                        double normsrok = -666;
                        foreach (DataColumn dc in datatable.Columns)
                        {
                            if (dc.ColumnName == "Shifr")
                            {
                                conn.Open();
                                NpgsqlCommand command1 = new NpgsqlCommand("SELECT normsrok FROM \"OS\".tbgrvidos WHERE shifr = @shifr", conn);
                                command1.Parameters.Add(TextParameter("shifr", dr[dc].ToString()));
                                NpgsqlDataReader reader1 = command1.ExecuteReader();
                                if (reader1.Read())
                                    normsrok = Convert.ToDouble(reader1[0]);
                                else
                                    Test_data_richTextBox1.AppendText("                                  -> -> " + dr[dc].ToString() + " != 1 (" + datatable.Rows.IndexOf(dr).ToString() + " строка)\n");
                                conn.Close();
                            }
                            // The write happens when the NormSrok column is visited after Shifr,
                            // so NormSrok must come after Shifr in the header. If it comes
                            // earlier, the cell is left unchanged.
                            if (normsrok != -666)
                            {
                                if (dc.ColumnName == "NormSrok")
                                    dr[dc] = normsrok;
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("4 Восстановление NormSrok в базе -> ...\n" + error.ToString());
                conn.Close();
            }
        }
        /// <summary>
        /// Checks that Norma equals 100 divided by NormSrok, rounded to six decimals. With
        /// Repair_Norma ticked, it writes that value into the cell.
        /// </summary>
        private void Test_Norma_FILE()
        {
            try
            {
                Test_data_richTextBox1.AppendText("5 Проверка Norma в файле -> ...\n");
                foreach (DataRow dr in datatable.Rows)
                {
                    double norma = -666;
                    double normsrok = -666;
                    foreach (DataColumn dc in datatable.Columns)
                    {
                        if (dc.ColumnName == "Norma") norma = Convert.ToDouble(dr[dc]);
                        if (dc.ColumnName == "NormSrok") normsrok = Convert.ToDouble(dr[dc]);
                        if ((norma != -666) && (normsrok != -666))
                        {
                            // NormSrok 8 gives 12.5, so a Norma of 12.5 passes. NormSrok 3 gives
                            // 33.333333, so a Norma of 33.33 is reported. The comparison is exact,
                            // so any other rounding of the same figure is flagged. NormSrok 0
                            // gives infinity, which never equals a finite Norma.
                            if (Math.Round((100.0 / normsrok), 6) != norma)
                            {
                                Test_data_richTextBox1.AppendText("                                -> -> стоит " + norma.ToString() + " вместо " + Math.Round((100.0 / normsrok), 6).ToString() + " (" + datatable.Rows.IndexOf(dr).ToString() + " строка)\n");
                                // The repair writes to the row, but the local norma keeps the old
                                // value until it is reset just below.
                                if (Repair_Norma_checkBox1.Checked) dr["Norma"] = Math.Round((100.0 / normsrok), 6);
                            }
                            norma = -666;
                            normsrok = -666;
                        }
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("5 Проверка Norma в файле -> ...\n" + error.ToString());
            }
        }
        /// <summary>
        /// Reports each Datavv cell that is not a two-digit day, a two-digit month and a four-digit
        /// year separated by dots. Nothing is repaired.
        /// </summary>
        private void Test_Datavv_FILE()
        {
            try
            {
                Test_data_richTextBox1.AppendText("6 Проверка Datavv в файле -> ...\n");
                foreach (DataRow dr in datatable.Rows)
                {
                    foreach (DataColumn dc in datatable.Columns)
                    {
                        if (dc.ColumnName == "Datavv")
                        {
                            // With TryParseExact and this format, 01.02.2020 passes, but 1.02.2020
                            // and 2020-02-01 fail. The invariant culture keeps the parse
                            // independent of regional settings.
                            string format = "dd.MM.yyyy";
                            DateTime result2;
                            if (!(DateTime.TryParseExact(dr[dc].ToString(), format, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out result2)))
                            {
                                Test_data_richTextBox1.AppendText("                                -> -> ошибка даты (" + datatable.Rows.IndexOf(dr).ToString() + " строка)\n");
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("6 Проверка Datavv в файле -> ...\n" + error.ToString());
            }
        }
        /// <summary>
        /// Reports rows whose StoimV and StoimAm differ after both are parsed as doubles, so 100
        /// and 100.00 count as equal. Nothing is repaired.
        /// </summary>
        private void Test_StoimAm_FILE()
        {
            try
            {
                Test_data_richTextBox1.AppendText("7 Проверка StoimAm в файле -> ...\n");
                foreach (DataRow dr in datatable.Rows)
                {
                    double stoimam = -666;
                    double stoimv = -666;
                    foreach (DataColumn dc in datatable.Columns)
                    {
                        if (dc.ColumnName == "StoimV") stoimv = Convert.ToDouble(dr[dc]);
                        if (dc.ColumnName == "StoimAm") stoimam = Convert.ToDouble(dr[dc]);
                        if ((stoimv != -666) && (stoimam != -666))
                        {
                            if (stoimv != stoimam) Test_data_richTextBox1.AppendText("                                -> -> StoimV != StoimAm (" + datatable.Rows.IndexOf(dr).ToString() + " строка)\n");
                            stoimv = -666;
                            stoimam = -666;
                        }
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("7 Проверка StoimAm в файле -> ...\n" + error.ToString());
            }
        }
        /// <summary>
        /// Each TN must match exactly one tbmol row for the form's UNP and UNP_dop. Zero matches
        /// and duplicate matches are both reported.
        /// </summary>
        private void Test_TN_DB()
        {
            try
            {
                Test_data_richTextBox1.AppendText("8 Проверка TN в базе -> ...\n");
                foreach (DataRow dr in datatable.Rows)
                {
                    foreach (DataColumn dc in datatable.Columns)
                    {
                        if (dc.ColumnName == "TN")
                        {
                            conn.Open();
                            NpgsqlCommand command1 = new NpgsqlCommand("SELECT COUNT(*) FROM \"OS\".tbmol WHERE unp = @unp AND unp_dop = @unp_dop AND tn = @tn", conn);
                            command1.Parameters.Add(TextParameter("unp", UNP_textBox1.Text));
                            command1.Parameters.Add(TextParameter("unp_dop", UNP_dop_textBox1.Text));
                            command1.Parameters.Add(TextParameter("tn", dr[dc].ToString()));
                            NpgsqlDataReader reader1 = command1.ExecuteReader();
                            while (reader1.Read())
                                if (Convert.ToInt32(reader1[0]) != 1)
                                    Test_data_richTextBox1.AppendText("                                  -> -> " + dr[dc].ToString() + " != 1 (" + datatable.Rows.IndexOf(dr).ToString() + " строка)\n");
                            conn.Close();
                        }
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("8 Проверка TN в базе -> ...\n" + error.ToString());
                conn.Close();
            }
        }
        /// <summary>
        /// Requires PriznNach 0 when StoimV is not above SumIznos and 1 when it is. With
        /// Rr_PriznNach ticked, it sets the cell to the expected value.
        /// </summary>
        private void Test_PriznNach_FILE()
        {
            try
            {
                Test_data_richTextBox1.AppendText("9 Проверка PriznNach в файле -> ...\n");
                foreach (DataRow dr in datatable.Rows)
                {
                    double stoimv = -666;
                    double sumiznos = -666;
                    int priznnach = -666;
                    foreach (DataColumn dc in datatable.Columns)
                    {
                        if (dc.ColumnName == "StoimV") stoimv = Convert.ToDouble(dr[dc]);
                        if (dc.ColumnName == "SumIznos") sumiznos = Convert.ToDouble(dr[dc]);
                        if (dc.ColumnName == "PriznNach") priznnach = Convert.ToInt32(dr[dc]);
                        if ((stoimv != -666) && (sumiznos != -666) && (priznnach != -666))
                        {
                            // StoimV 1000 and SumIznos 1000 with PriznNach 1 is reported and
                            // repaired to 0. StoimV 1000 and SumIznos 400 with PriznNach 0 is
                            // reported and set to 1. Other PriznNach values, such as 2, match
                            // neither test and pass.
                            if ((stoimv <= sumiznos) && (priznnach == 1))
                            {
                                Test_data_richTextBox1.AppendText("                                -> -> StoimV <= SumIznos && PriznNach == 1 (" + datatable.Rows.IndexOf(dr).ToString() + " строка)\n");
                                if (Repair_PriznNach_checkBox1.Checked)
                                    dr["PriznNach"] = 0;
                            }
                            if ((stoimv > sumiznos) && (priznnach == 0))
                            {
                                Test_data_richTextBox1.AppendText("                                -> -> StoimV > SumIznos && PriznNach == 0 (" + datatable.Rows.IndexOf(dr).ToString() + " строка)\n");
                                if (Repair_PriznNach_checkBox1.Checked)
                                    dr["PriznNach"] = 1;
                            }
                            stoimv = -666;
                            sumiznos = -666;
                            priznnach = -666;
                        }
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("9 Проверка PriznNach в файле -> ...\n" + error.ToString());
            }
        }
        /// <summary>
        /// Each CodeOpP must match exactly one tbkop code. This is the last check in the run, and
        /// it only reports.
        /// </summary>
        private void Test_CodeOpP_DB()
        {
            try
            {
                Test_data_richTextBox1.AppendText("10 Проверка CodeOpP в базе -> ...\n");
                foreach (DataRow dr in datatable.Rows)
                {
                    foreach (DataColumn dc in datatable.Columns)
                    {
                        if (dc.ColumnName == "CodeOpP")
                        {
                            conn.Open();
                            NpgsqlCommand command1 = new NpgsqlCommand("SELECT COUNT(*) FROM \"OS\".tbkop WHERE code = @code", conn);
                            command1.Parameters.Add(TextParameter("code", dr[dc]?.ToString()));
                            NpgsqlDataReader reader1 = command1.ExecuteReader();
                            while (reader1.Read())
                                if (Convert.ToInt32(reader1[0]) != 1)
                                    Test_data_richTextBox1.AppendText("                                  -> -> " + dr[dc].ToString() + " != 1 (" + datatable.Rows.IndexOf(dr).ToString() + " строка)\n");
                            conn.Close();
                        }
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("10 Проверка CodeOpP в базе -> ...\n" + error.ToString());
                conn.Close();
            }
        }

        /// <summary>
        /// Both loads read the current table as it stands after any repairs. Each catches its own
        /// failure, so tbamortos is still filled even when the tbobjos load stopped early.
        /// </summary>
        private void Load_data_button1_Click(object sender, EventArgs e)
        {
            Load_tbobjos();
            Load_tbamortos();
        }
        /// <summary>
        /// Inserts one tbobjos row per table row, and before it up to four tbdrmetobj rows for
        /// non-zero masses. Each statement runs on its own with no transaction, so a failure stops
        /// at that row and the earlier inserts stay in place.
        /// </summary>
        private void Load_tbobjos()
        {
            // Declared outside the loop so that the catch can show the VALUES list of the row that
            // failed.
            string command = "";
            /// для масс
            string p_unp = "";
            string p_unp_dop = "";
            string p_ninv = "";
            string p_datapost = "";

            double p1_massa = 0;
            double p2_massa = 0;
            double p3_massa = 0;
            double p4_massa = 0;

            try
            {
                foreach (DataRow dr in datatable.Rows)
                {
                    // Values are appended in the order the columns appear in the file, but the
                    // INSERT's column list is fixed. The file header must therefore list these
                    // columns in the same order as that list. CodeOpP adds no comma, so it must
                    // come last.
                    command = ""; //забиваем значения
                    List<NpgsqlParameter> parameters = new List<NpgsqlParameter>();
                    p_unp = "";
                    p_unp_dop = "";
                    p_ninv = "";
                    p_datapost = "";
                    p1_massa = 0;
                    p2_massa = 0;
                    p3_massa = 0;
                    p4_massa = 0;

                    foreach (DataColumn dc in datatable.Columns)
                    {
                        if (dc.ColumnName == "UNP")
                        {
                            // Text cells become numbered placeholders from AddTextParameter: a
                            // row's first text value is @p0, the next @p1, and so on.
                            command += AddTextParameter(parameters, dr[dc].ToString()) + ",";
                            p_unp = dr[dc].ToString();
                        }
                        if (dc.ColumnName == "UNP_dop")
                        {
                            command += AddTextParameter(parameters, dr[dc].ToString()) + ",";
                            p_unp_dop = dr[dc].ToString();
                        }
                        // Numeric cells are converted and written into the SQL as literals. An
                        // empty or non-numeric cell throws here, and the load ends at this row.
                        if (dc.ColumnName == "CodePodr") command += Convert.ToInt32(dr[dc]).ToString() + ",";
                        if (dc.ColumnName == "Ninv")
                        {
                            command += AddTextParameter(parameters, dr[dc].ToString()) + ",";
                            p_ninv = dr[dc].ToString();
                        }
                        // Naim is cut to at most 50 characters, so a 60-character name keeps its
                        // first 50.
                        if (dc.ColumnName == "Naim") command += AddTextParameter(parameters, dr[dc].ToString().Substring(0, Math.Min(dr[dc].ToString().Length, 50))) + ",";
                        if (dc.ColumnName == "Shifr") command += AddTextParameter(parameters, dr[dc].ToString()) + ",";
                        // The invariant culture writes a dot as the decimal separator, so a value
                        // parsed from 12,5 under a comma culture still reaches the SQL as 12.5.
                        if (dc.ColumnName == "Norma") command += Convert.ToDouble(dr[dc]).ToString(CultureInfo.InvariantCulture) + ",";
                        if (dc.ColumnName == "Datavv")
                        {
                            command += AddTextParameter(parameters, dr[dc].ToString()) + ",";
                            p_datapost = dr[dc].ToString();
                        }
                        if (dc.ColumnName == "StoimV") command += Convert.ToDouble(dr[dc]).ToString(CultureInfo.InvariantCulture) + ",";
                        if (dc.ColumnName == "StoimAm") command += Convert.ToDouble(dr[dc]).ToString(CultureInfo.InvariantCulture) + ",";
                        if (dc.ColumnName == "StoimVM") command += Convert.ToDouble(dr[dc]).ToString(CultureInfo.InvariantCulture) + ",";
                        if (dc.ColumnName == "StoimAmM") command += Convert.ToDouble(dr[dc]).ToString(CultureInfo.InvariantCulture) + ",";
                        if (dc.ColumnName == "SumIznos") command += Convert.ToDouble(dr[dc]).ToString(CultureInfo.InvariantCulture) + ",";
                        if (dc.ColumnName == "TN") command += Convert.ToInt32(dr[dc]).ToString() + ",";
                        if (dc.ColumnName == "Metod") command += AddTextParameter(parameters, dr[dc].ToString()) + ",";
                        if (dc.ColumnName == "KoefPoprav") command += Convert.ToDouble(dr[dc]).ToString(CultureInfo.InvariantCulture) + ",";
                        if (dc.ColumnName == "KoefUskor") command += Convert.ToDouble(dr[dc]).ToString(CultureInfo.InvariantCulture) + ",";
                        if (dc.ColumnName == "Mesto") command += AddTextParameter(parameters, dr[dc].ToString()) + ",";
                        if (dc.ColumnName == "Dpostr") command += AddTextParameter(parameters, dr[dc].ToString()) + ",";
                        if (dc.ColumnName == "NormSrok") command += Convert.ToDouble(dr[dc]).ToString(CultureInfo.InvariantCulture) + ",";
                        if (dc.ColumnName == "PriznNach") command += Convert.ToInt32(dr[dc]).ToString() + ",";
                        if (dc.ColumnName == "Status") command += Convert.ToInt32(dr[dc]).ToString() + ",";
                        if (dc.ColumnName == "KS") command += AddTextParameter(parameters, dr[dc].ToString()) + ",";
                        if (dc.ColumnName == "KZ") command += AddTextParameter(parameters, dr[dc].ToString()) + ",";
                        if (dc.ColumnName == "Leasing") command += Convert.ToInt32(dr[dc]).ToString() + ",";
                        if (dc.ColumnName == "CodeOpP") command += Convert.ToInt32(dr[dc]).ToString();

                        // The four mass columns are not part of the tbobjos insert. They only
                        // decide which tbdrmetobj rows are written below.
                        if (dc.ColumnName == "Zoloto")
                        {
                            p1_massa = Convert.ToDouble(dr[dc]);
                        }
                        if (dc.ColumnName == "Serebro")
                        {
                            p2_massa = Convert.ToDouble(dr[dc]);
                        }
                        if (dc.ColumnName == "Platina")
                        {
                            p3_massa = Convert.ToDouble(dr[dc]);
                        }
                        if (dc.ColumnName == "Palladii")
                        {
                            p4_massa = Convert.ToDouble(dr[dc]);
                        }
                    }

                    /////////// это для драгметаллов
                    if (p1_massa != 0)
                    {
                        // Each non-zero mass gives one tbdrmetobj row, coded 1 to 4 for Zoloto,
                        // Serebro, Platina and Palladii in that order. A zero or absent column
                        // writes nothing.
                        string command3 = "";
                        List<NpgsqlParameter> parameters3 = new List<NpgsqlParameter>();
                        command3 += AddTextParameter(parameters3, p_unp) + ","; ///unp
                        command3 += AddTextParameter(parameters3, p_unp_dop) + ",";///unp_dop
                        command3 += AddTextParameter(parameters3, p_ninv) + ","; ///ninv
                        // The code goes in as a quoted literal, and the server converts it to the
                        // column's type.
                        command3 += "'" + 1.ToString() + "',"; ///code
                        // The mass goes into the statement as a quoted literal written with a
                        // decimal point, whatever the current culture.
                        command3 += "'" + p1_massa.ToString(CultureInfo.InvariantCulture) + "',"; ///massa
                        command3 += AddTextParameter(parameters3, p_datapost); ///datapost
                        // The metal rows are inserted before the tbobjos row for the same item, so
                        // they stay in the table even if the main insert then fails.
                        conn.Open();
                        // The table names here carry no schema, so PostgreSQL resolves them
                        // through the session's search_path, whereas the checks name the "OS"
                        // schema.
                        NpgsqlCommand command1 = new NpgsqlCommand("INSERT INTO tbdrmetobj (unp, unp_dop, ninv, code, massa, datapost) VALUES (" + command3 + ")", conn);
                        // parameters3 is a new list, so its names start again at p0, independent
                        // of the main row's list.
                        command1.Parameters.AddRange(parameters3.ToArray());
                        command1.ExecuteNonQuery();
                        conn.Close();
                    }
                    if (p2_massa != 0)
                    {
                        string command3 = "";
                        List<NpgsqlParameter> parameters3 = new List<NpgsqlParameter>();
                        command3 += AddTextParameter(parameters3, p_unp) + ","; ///unp
                        command3 += AddTextParameter(parameters3, p_unp_dop) + ",";///unp_dop
                        command3 += AddTextParameter(parameters3, p_ninv) + ","; ///ninv
                        command3 += "'" + 2.ToString() + "',"; ///code
                        command3 += "'" + p2_massa.ToString(CultureInfo.InvariantCulture) + "',"; ///massa
                        command3 += AddTextParameter(parameters3, p_datapost); ///datapost
                        conn.Open();
                        NpgsqlCommand command1 = new NpgsqlCommand("INSERT INTO tbdrmetobj (unp, unp_dop, ninv, code, massa, datapost) VALUES (" + command3 + ")", conn);
                        command1.Parameters.AddRange(parameters3.ToArray());
                        command1.ExecuteNonQuery();
                        conn.Close();
                    }
                    if (p3_massa != 0)
                    {
                        string command3 = "";
                        List<NpgsqlParameter> parameters3 = new List<NpgsqlParameter>();
                        command3 += AddTextParameter(parameters3, p_unp) + ","; ///unp
                        command3 += AddTextParameter(parameters3, p_unp_dop) + ",";///unp_dop
                        command3 += AddTextParameter(parameters3, p_ninv) + ","; ///ninv
                        command3 += "'" + 3.ToString() + "',"; ///code
                        command3 += "'" + p3_massa.ToString(CultureInfo.InvariantCulture) + "',"; ///massa
                        command3 += AddTextParameter(parameters3, p_datapost); ///datapost
                        conn.Open();
                        NpgsqlCommand command1 = new NpgsqlCommand("INSERT INTO tbdrmetobj (unp, unp_dop, ninv, code, massa, datapost) VALUES (" + command3 + ")", conn);
                        command1.Parameters.AddRange(parameters3.ToArray());
                        command1.ExecuteNonQuery();
                        conn.Close();
                    }
                    if (p4_massa != 0)
                    {
                        string command3 = "";
                        List<NpgsqlParameter> parameters3 = new List<NpgsqlParameter>();
                        command3 += AddTextParameter(parameters3, p_unp) + ","; ///unp
                        command3 += AddTextParameter(parameters3, p_unp_dop) + ",";///unp_dop
                        command3 += AddTextParameter(parameters3, p_ninv) + ","; ///ninv
                        command3 += "'" + 4.ToString() + "',"; ///code
                        command3 += "'" + p4_massa.ToString(CultureInfo.InvariantCulture) + "',"; ///massa
                        command3 += AddTextParameter(parameters3, p_datapost); ///datapost
                        conn.Open();
                        NpgsqlCommand command1 = new NpgsqlCommand("INSERT INTO tbdrmetobj (unp, unp_dop, ninv, code, massa, datapost) VALUES (" + command3 + ")", conn);
                        command1.Parameters.AddRange(parameters3.ToArray());
                        command1.ExecuteNonQuery();
                        conn.Close();
                    }
                    conn.Open();
                    // If the file lacks some of these columns, the VALUES list is shorter than the
                    // column list and the server rejects the statement.
                    NpgsqlCommand command2 = new NpgsqlCommand("INSERT INTO tbobjos (unp, unp_dop, codepodr, ninv, naim, shifr, norma, datavv, stoimv, stoimam, stoimvm, stoimamm, sumiznos, tn, metod, koefpoprav, koefuskor, mesto, dpostr, normsrok, priznnach, status, ks, kz, leasing, codeopp) VALUES (" + command + ")", conn);
                    command2.Parameters.AddRange(parameters.ToArray());
                    // Вставка записи об объекте ОС
                    command2.ExecuteNonQuery();
                    conn.Close();
                }
                // Shown only after every row has been inserted.
                MessageBox.Show("Картотека объектов ОС - ёу!");
            }
            catch (Exception error)
            {
                // The catch shows the exception, then the failing row's VALUES text, which
                // contains the @p placeholders rather than their values, and then the exception's
                // Data and Message.
                MessageBox.Show("Картотека объектов ОС - упс!\n" + error.ToString());
                MessageBox.Show(command);
                MessageBox.Show(error.Data.ToString());
                MessageBox.Show(error.Message.ToString());
                conn.Close();
            }
        }
        /// <summary>
        /// Inserts one tbamortos row per table row, using the date typed in Data_textBox1 for every
        /// row. It derives the wear percentage and the remaining value from StoimV and SumIznos. SV
        /// and SA add up StoimV and StoimAm over the rows for an optional total.
        /// </summary>
        private void Load_tbamortos()
        {
            try
            {
                double SV = 0;
                double SA = 0;
                foreach (DataRow dr in datatable.Rows)
                {
                    string command = "";
                    List<NpgsqlParameter> parameters = new List<NpgsqlParameter>();
                    double StoimV = 0;
                    double StoimAm = 0;
                    foreach (DataColumn dc in datatable.Columns)
                    {
                        if (dc.ColumnName == "UNP") command += AddTextParameter(parameters, dr[dc].ToString()) + ",";
                        if (dc.ColumnName == "UNP_dop") command += AddTextParameter(parameters, dr[dc].ToString()) + ",";
                        if (dc.ColumnName == "CodePodr") command += Convert.ToInt32(dr[dc]).ToString() + ",";
                        if (dc.ColumnName == "Ninv")
                        {
                            command += AddTextParameter(parameters, dr[dc].ToString()) + ",";
                            // The form's date is added right after Ninv so that it lines up with
                            // the data column that follows ninv in the INSERT list. It is sent as
                            // text and converted by the server.
                            command += AddTextParameter(parameters, Data_textBox1.Text) + ","; /// Дата расчета
                        }
                        if (dc.ColumnName == "Norma") command += Convert.ToDouble(dr[dc]).ToString(CultureInfo.InvariantCulture) + ",";
                        if (dc.ColumnName == "StoimV")
                        {
                            command += Convert.ToDouble(dr[dc]).ToString(CultureInfo.InvariantCulture) + ",";
                            StoimV = Convert.ToDouble(dr[dc]);
                            SV += StoimV;
                        }
                        if (dc.ColumnName == "StoimAm")
                        {
                            command += Convert.ToDouble(dr[dc]).ToString(CultureInfo.InvariantCulture) + ",";
                            StoimAm = Convert.ToDouble(dr[dc]);
                            SA += StoimAm;
                        }
                        if (dc.ColumnName == "SumIznos")
                        {
                            command += Convert.ToDouble(dr[dc]).ToString(CultureInfo.InvariantCulture) + ",";
                            // StoimV is the value read earlier in this row, so StoimV must come
                            // before SumIznos in the header. Otherwise it is still 0 and the zero
                            // branch runs.
                            if (StoimV > 0)
                            {
                                // StoimV 1200 and SumIznos 300 give a percentage of 25 and a
                                // remaining value of 900, both rounded to two decimals. The else
                                // branch keeps the division from running when StoimV is 0 or
                                // negative.
                                command += Math.Round((Convert.ToDouble(dr[dc]) / StoimV) * 100, 2).ToString(CultureInfo.InvariantCulture) + ",";
                                command += Math.Round(StoimV - Convert.ToDouble(dr[dc]), 2).ToString(CultureInfo.InvariantCulture) + ",";
                            }
                            else
                            {
                                command += (0).ToString() + ",";
                                command += (0).ToString() + ",";
                            }
                        }
                        if (dc.ColumnName == "TN") command += Convert.ToInt32(dr[dc]).ToString() + ",";
                        if (dc.ColumnName == "KS") command += AddTextParameter(parameters, dr[dc].ToString()) + ",";
                        // KZ adds no comma, so it must be the last of these columns in the header.
                        if (dc.ColumnName == "KZ") command += AddTextParameter(parameters, dr[dc].ToString());
                    }
                    conn.Open();
                    // The list has 14 names. A row fills them in header order: UNP, UNP_dop,
                    // CodePodr, Ninv followed by the form's date, Norma, StoimV, StoimAm, SumIznos
                    // followed by its percentage and remaining value, TN, KS and KZ.
                    NpgsqlCommand command1 = new NpgsqlCommand("INSERT INTO tbamortos (unp, unp_dop, codepodr, ninv, data, norma, stoimv, stoimamort, iznos, iznosperc, stoimost, tn, ks, kz)" +
                        "VALUES (" + command + ")", conn);
                    command1.Parameters.AddRange(parameters.ToArray());
                    command1.ExecuteNonQuery();
                    conn.Close();
                }
                MessageBox.Show("Ведомость амортизации - ёу!");
                // The totals appear only after every row is inserted, and they are printed in the
                // current culture's number format.
                if (Show_SV_SA_checkBox1.Checked) MessageBox.Show("SV = " + SV.ToString() + ", SA = " + SA.ToString());
            }
            catch (Exception error)
            {
                MessageBox.Show("Ведомость амортизации - упс!\n" + error.ToString());
                conn.Close();
            }
        }

        /// <summary>
        /// Redraws the table in the same layout as the parse output, whatever Show_RE says, so
        /// repairs and the sort order from the checks become visible.
        /// </summary>
        private void Refresh_log_button1_Click(object sender, EventArgs e)
        {
            try
            {
                Parse_file_richTextBox1.Clear();
                foreach (DataRow dr in datatable.Rows)
                {
                    if (datatable.Rows.IndexOf(dr) == 0)
                        Parse_file_richTextBox1.AppendText("                                ----Row No: " + datatable.Rows.IndexOf(dr).ToString() + "----");
                    else
                        Parse_file_richTextBox1.AppendText("\r\n                               ----Row No: " + datatable.Rows.IndexOf(dr).ToString() + "----");
                    foreach (DataColumn dc in datatable.Columns)
                    {
                        Parse_file_richTextBox1.AppendText("\r\n" + dc.ColumnName + ": " + dr[dc].ToString());
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }
        }
        private void Clear_load_data_button1_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the repair log is cleared; the table keeps its repaired values.
                Load_data_richTextBox1.Clear();
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }
        }

        /// <summary>
        /// Sets datavv in tbobjos for each row's Ninv, using the form's UNP and UNP_dop rather than
        /// the file's. A row whose Ninv has no match updates nothing. The first failing row stops
        /// the loop, and the earlier updates are already applied.
        /// </summary>
        private void Update_Datavv_button1_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (DataRow dr in datatable.Rows)
                {
                    string ninv = "";
                    string datavv = "";

                    foreach (DataColumn dc in datatable.Columns)
                    {
                        if (dc.ColumnName == "Ninv") ninv = dr[dc].ToString();
                        // If a column is absent, its value stays empty and the statement still
                        // runs with it.
                        if (dc.ColumnName == "Datavv") datavv = dr[dc].ToString();
                    }

                    conn.Open();
                    NpgsqlCommand command1 = new NpgsqlCommand("UPDATE tbobjos SET datavv = @datavv WHERE unp = @unp AND unp_dop = @unp_dop AND ninv = @ninv", conn);
                    // The date text is sent untyped, so the server parses it into the column's
                    // type by its own rules.
                    command1.Parameters.Add(TextParameter("datavv", datavv));
                    command1.Parameters.Add(TextParameter("unp", UNP_textBox1.Text));
                    command1.Parameters.Add(TextParameter("unp_dop", UNP_dop_textBox1.Text));
                    command1.Parameters.Add(TextParameter("ninv", ninv));
                    command1.ExecuteNonQuery();
                    conn.Close();
                }

                MessageBox.Show("Обновление даты ввода в эксплуатацию - ёу!");
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
                conn.Close();
            }
        }

        /// <summary>
        /// NpgsqlDbType.Unknown sends the value as text without a declared type, so PostgreSQL
        /// infers the type from where the placeholder is used. This lets one helper feed text,
        /// number and date columns.
        /// </summary>
        private static NpgsqlParameter TextParameter(string name, string value)
        {
            return new NpgsqlParameter(name, NpgsqlDbType.Unknown) { Value = value };
        }
        /// <summary>
        /// Names each parameter after the list's current size, so names are unique within one list.
        /// Each statement gets a new list, so its numbering starts at p0.
        /// </summary>
        private static string AddTextParameter(List<NpgsqlParameter> parameters, string value)
        {
            string name = "p" + parameters.Count.ToString();
            parameters.Add(TextParameter(name, value));
            return "@" + name;
        }
    }
}
