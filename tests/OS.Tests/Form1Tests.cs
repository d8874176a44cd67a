/*
 * Exercises Form1 end to end through FormDriver: each test writes a register, clicks the form's
 * buttons, then checks the rich text boxes, the message box texts caught in Boxes, the parsed
 * DataTable and the rows Form1 wrote to the "OS" schema. All tests share one PostgreSQL database,
 * so parallel runs are turned off for the assembly and the constructor resets the tables before
 * each test. Report and log lines are picked out by marks such as "-> ->", so other lines do not
 * affect the asserts.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using static OS.Tests.FormDriver;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OS.Tests
{
    /// <summary>
    /// One test a job of Form1, against the database that start-db.sh starts, then the rules they
    /// rest on. Each test empties the tables and lays its own reference rows.
    /// </summary>
    public sealed class Form1Tests : IDisposable
    {
        readonly FormDriver ui = new FormDriver();

        public Form1Tests()
        {
            // Truncating first keeps cards and sheet rows from an earlier test from counting as
            // duplicates in the database checks.
            Sql("TRUNCATE \"OS\".tbpodr, \"OS\".tbgrvidos, \"OS\".tbmol, \"OS\".tbkop, \"OS\".tbobjos, \"OS\".tbdrmetobj, \"OS\".tbamortos");
            // These reference rows match FormDriver's clean row (enterprise 100000001/Филиал,
            // CodePodr 813, Shifr A1 with NormSrok 8, TN 7, CodeOpP 10), so any fault a test sees
            // comes only from its own row changes.
            Sql("INSERT INTO \"OS\".tbpodr VALUES (@p0, @p1, @p2)", Unp, UnpDop, 813);
            Sql("INSERT INTO \"OS\".tbgrvidos VALUES (@p0, @p1)", "A1", 8);
            Sql("INSERT INTO \"OS\".tbmol VALUES (@p0, @p1, @p2)", Unp, UnpDop, 7);
            Sql("INSERT INTO \"OS\".tbkop VALUES (@p0)", 10);
        }

        public void Dispose()
        {
            ui.Dispose();
        }

        /// <summary>
        /// Splits on '\n', trims each line and keeps those containing the mark; an empty mark keeps
        /// every line.
        /// </summary>
        static string[] Lines(string text, string mark)
        {
            return text.Split('\n').Select(line => line.Trim()).Where(line => line.Contains(mark)).ToArray();
        }

        /// <summary>
        /// Writes a card straight into tbobjos with a fixed commissioning date, so that Ninv
        /// already exists in the database for that enterprise.
        /// </summary>
        static void AddCard(string unp, string unpDop, string ninv)
        {
            Sql("INSERT INTO \"OS\".tbobjos (unp, unp_dop, ninv, datavv) VALUES (@p0, @p1, @p2, @p3)", unp, unpDop, ninv, new DateTime(2000, 1, 1));
        }

        [Fact]
        public void Conn_builds_the_connection_that_the_checks_use()
        {
            // Port 1 cannot be reached, so check 0 fails into a message box rather than into the
            // report; 51510 is the port Sql also uses.
            ui.Parse(Row("1000"));
            ui["Port_textBox1"] = "1";
            ui.Click("conn_button1");
            ui.Click("Test_data_button1");
            Assert.StartsWith("0. Проверка CodePodr в базе из программы -> ОШИБКА...", ui.Boxes[0]);

            ui["Port_textBox1"] = "51510";
            ui.Click("conn_button1");
            ui.Click("Test_data_button1");
            Assert.StartsWith("0. Проверка CodePodr в базе из программы -> ОК...", ui["Test_data_richTextBox1"]);
        }

        [Fact]
        public void Parse_reads_a_windows_1251_register_and_shows_its_rows()
        {
            // Show_RE must be ticked for the parsed rows to be printed, one "Column: value" line
            // each in register order.
            ui.Check("Show_RE_checkBox1");
            ui.Parse(Row("1000"), Row("1001", "Naim=Компьютер"));
            string[] view = Lines(ui["Parse_file_richTextBox1"], "");
            Assert.Equal(new[] { "----Row No: 0----", "UNP: 100000001", "UNP_dop: Филиал", "CodePodr: 813", "Ninv: 1000", "Naim: Станок токарный" }, view.Take(6));
            Assert.Contains("----Row No: 1----", view);
            Assert.Contains("Naim: Компьютер", view);
            Assert.Empty(ui.Boxes);

            // An empty file has no header line; the form reports a NullReferenceException in a
            // box, and the table that held two rows is left with none.
            string empty = Path.GetTempFileName();
            ui["Parse_file_textBox1"] = empty;
            ui.Click("Parse_file_button2");
            File.Delete(empty);
            Assert.Contains("NullReferenceException", Assert.Single(ui.Boxes));
            Assert.Equal(0, ui.Table.Rows.Count);
        }

        [Fact]
        public void Test_data_reports_each_fault_on_its_row()
        {
            // Card 5000 already in the database makes the register's last row a database
            // duplicate.
            AddCard(Unp, UnpDop, "5000");
            // The form's CodePodr 999 differs from the 813 in tbpodr, so check 0 fails even though
            // the connection works.
            ui["CodePodr_textBox1"] = "999";
            ui.Parse(Row("1000"), Row("1001", "CodePodr=999"), Row("1002"), Row("1002"), Row("1003", "Shifr=ZZ"),
                Row("1004", "Norma=30"), Row("1005", "Datavv=5.3.2019"), Row("1006", "StoimAm=1500"), Row("1007", "TN=8"),
                Row("1008", "PriznNach=0"), Row("1009", "CodeOpP=11"), Row("12345678901"), Row("5000"));
            ui.Click("Test_data_button1");

            string report = ui["Test_data_richTextBox1"];
            Assert.StartsWith("0. Проверка CodePodr в базе из программы -> ОШИБКА...", report);
            // The report counts rows from zero: 1001 is row 1, the second 1002 row 3, 12345678901
            // row 11, 5000 row 12. The duplicate and over-length lines are expected six times
            // over, and row 7 fails because StoimAm 1500 differs from StoimV 2000.
            string[] expected = new[] { "-> -> 999 != 1 (1 строка)", "-> -> 5000 > 1 (12 строка)" }
                .Concat(Enumerable.Repeat(new[] { "-> -> 1002 > 1 (3 строка)", "-> -> 12345678901 > 10 символов (11 строка)" }, 6).SelectMany(pass => pass))
                .Concat(new[] { "-> -> ZZ != 1 (4 строка)", "-> -> стоит 30 вместо 12.5 (5 строка)", "-> -> ошибка даты (6 строка)",
                    "-> -> StoimV != StoimAm (7 строка)", "-> -> 8 != 1 (8 строка)", "-> -> StoimV > SumIznos && PriznNach == 0 (9 строка)",
                    "-> -> 11 != 1 (10 строка)" }).ToArray();
            Assert.Equal(expected, Lines(report, "-> ->"));
            Assert.Empty(ui.Boxes);

            // A check that fails after Open leaves the connection closed for the next one.
            ui.Parse(Row("1010", "TN=abc"));
            // A TN of "abc" cannot be checked against tbmol, so it raises a box naming check 8
            // instead of a report line.
            ui.Click("Test_data_button1");
            Assert.StartsWith("8 Проверка TN в базе", Assert.Single(ui.Boxes));
        }

        [Fact]
        public void Repairs_change_the_rows_and_log_the_new_inventory_numbers()
        {
            // 5000 already in the database forces a database-side Ninv repair for that row.
            AddCard(Unp, UnpDop, "5000");
            ui.Check("Repair_Ninv_checkBox1", "Rr_Ninv_isDouble_checkBox1", "Repair_Norma_checkBox1", "Repair_PriznNach_checkBox1", "Repair_NormSrok_checkBox1");
            // Ninv is rewritten by the repairs, so the Mesto column is used as a label to find
            // each row afterwards.
            ui.Parse(Row("1002", "Mesto=dup"), Row("1002", "Mesto=dup"), Row("5000", "Mesto=db"), Row("AB-1", "Mesto=text"), Row("12345678901", "Mesto=long"),
                Row("1003", "Mesto=norm", "NormSrok=5", "Norma=30"), Row("1004", "Mesto=unknown", "Shifr=ZZ", "NormSrok=5", "Norma=20"),
                Row("1005", "Mesto=worn", "StoimV=500", "StoimAm=500", "SumIznos=500"));
            ui.Click("Test_data_button1");

            var rows = ui.Table.Rows.Cast<DataRow>().ToLookup(row => (string)row["Mesto"]);
            string[] numbers = ui.Table.Rows.Cast<DataRow>().Select(row => (string)row["Ninv"]).ToArray();
            Assert.Equal(numbers.Length, numbers.Distinct().Count());
            // After repair every Ninv is unique, at most six characters and parses as an int.
            Assert.All(numbers, ninv => Assert.True(ninv.Length <= 6 && int.TryParse(ninv, out _), ninv));
            Assert.NotEqual("5000", rows["db"].Single()["Ninv"]);
            // The norm row takes NormSrok 8 and Norma 12.5 from the A1 group; Shifr ZZ has no
            // group row, so its 5 and 20 stay.
            Assert.Equal(new object[] { "8", "12.5" }, new[] { rows["norm"].Single()["NormSrok"], rows["norm"].Single()["Norma"] });
            Assert.Equal(new object[] { "5", "20" }, new[] { rows["unknown"].Single()["NormSrok"], rows["unknown"].Single()["Norma"] });
            // StoimV 500 equals SumIznos 500, so the clean PriznNach 1 is set to 0.
            Assert.Equal("0", rows["worn"].Single()["PriznNach"]);

            string log = ui["Load_data_richTextBox1"];
            foreach (string repair in new[] { "Repair_Ninv_DB: 5000 ->-> ", "Repair_Ninv_FILE: 1002 ->-> ", "Repair_Ninv_FILE: AB-1 ->-> ", "Repair_Ninv_FILE: 12345678901 ->-> " })
                Assert.Contains(repair, log);
            // After the NormSrok repair heading the report still names ZZ as unmatched.
            Assert.Contains("-> -> ZZ != 1", ui["Test_data_richTextBox1"].Split(new[] { "4 Восстановление NormSrok" }, StringSplitOptions.None)[1]);
        }

        [Fact]
        public void Load_fills_the_cards_the_metals_and_the_depreciation_sheet()
        {
            // Nine "Станок " make 63 characters; the card keeps only the first 50.
            string naim = string.Concat(Enumerable.Repeat("Станок ", 9));
            // Metod "М" and the other overrides check that each register column lands in its own
            // tbobjos column.
            ui.Parse(Row("1001", "Naim=" + naim, "StoimVM=11", "StoimAmM=12", "Metod=М", "KoefPoprav=1.1", "KoefUskor=1.2", "Status=3",
                    "KS=4", "KZ=5", "Leasing=6", "Zoloto=0.5", "Palladii=1.25"),
                Row("1002", "StoimV=0", "StoimAm=0", "SumIznos=0"));
            ui["Data_textBox1"] = "13.12.2020";
            // Show_SV_SA adds a box with the sums: 2000 + 0 for both StoimV and StoimAm.
            ui.Check("Show_SV_SA_checkBox1");
            ui.Click("Load_data_button1");

            Assert.Equal(new[] { "Картотека объектов ОС - ёу!", "Ведомость амортизации - ёу!", "SV = 2000, SA = 2000" }, ui.Boxes);
            Assert.Equal(new[] {
                    "(100000001,Филиал,813,1001,\"" + naim.Substring(0, 50) + "\",A1,12.5,2019-03-05,2000,2000,11,12,500,7,М,1.1,1.2,Цех,2018,8,1,3,4,5,6,10)",
                    "(100000001,Филиал,813,1002,\"Станок токарный\",A1,12.5,2019-03-05,0,0,0,0,0,7,Линейный,1,1,Цех,2018,8,1,1,1,1,0,10)" },
                Sql("SELECT t::text FROM \"OS\".tbobjos t ORDER BY ninv").Select(row => row[0]));
            // Only non-zero metals get rows, coded 1 and 4, the positions of Zoloto and Palladii
            // among the four metal columns.
            Assert.Equal(new[] { "(100000001,Филиал,1001,1,0.5,2019-03-05)", "(100000001,Филиал,1001,4,1.25,2019-03-05)" },
                Sql("SELECT t::text FROM \"OS\".tbdrmetobj t ORDER BY code").Select(row => row[0]));
            // For 1001 the wear is 500 / 2000 × 100 = 25 and the residual 2000 − 500 = 1500; for
            // 1002 a zero StoimV yields 0 rather than a division fault.
            Assert.Equal(new[] { "(100000001,Филиал,813,1001,2020-12-13,12.5,2000,2000,500,25,1500,7,4,5)", "(100000001,Филиал,813,1002,2020-12-13,12.5,0,0,0,0,0,7,1,1)" },
                Sql("SELECT t::text FROM \"OS\".tbamortos t ORDER BY ninv").Select(row => row[0]));

            // A register from a culture with a decimal comma loads with the same values.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under ru-RU the comma is the decimal separator, so values like "12,5" must still
            // load as 12.5.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            try
            {
                ui.Parse(Row("1003", "Norma=12,5", "KoefPoprav=1,1", "Zoloto=0,5", "SumIznos=1000,4"));
                ui.Click("Load_data_button1");
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
            // Traced: 1000.4 / 2000 × 100 = 50.02 wear and 2000 − 1000.4 = 999.6 residual.
            Assert.Equal(new object[] { 12.5m, 1.1m, 0.5m, 12.5m, 50.02m, 999.6m },
                Sql("SELECT o.norma, o.koefpoprav, m.massa, a.norma, a.iznosperc, a.stoimost FROM \"OS\".tbobjos o, \"OS\".tbdrmetobj m, \"OS\".tbamortos a WHERE o.ninv = @p0 AND m.ninv = @p0 AND a.ninv = @p0", "1003").Single());
        }

        [Fact]
        public void Load_stops_the_cards_at_a_bad_row_and_still_fills_the_sheet()
        {
            // 31.02 is not a real date, so row 1002 fails while loading cards.
            ui.Parse(Row("1001"), Row("1002", "Datavv=31.02.2020"), Row("1003"));
            ui.Click("Load_data_button1");

            Assert.StartsWith("Картотека объектов ОС - упс!", ui.Boxes[0]);
            Assert.Equal("Ведомость амортизации - ёу!", ui.Boxes.Last());
            // Cards stop at the bad row: 1001 is kept, and 1003 after it never reaches tbobjos,
            // while the sheet takes all three rows, the bad one included.
            Assert.Equal(new[] { "1001" }, Sql("SELECT ninv FROM \"OS\".tbobjos").Select(row => row[0]));
            Assert.Equal(new[] { "1001", "1002", "1003" }, Sql("SELECT ninv FROM \"OS\".tbamortos ORDER BY ninv").Select(row => row[0]));
        }

        [Fact]
        public void Update_Datavv_changes_the_date_of_this_enterprises_card_only()
        {
            AddCard(Unp, UnpDop, "1001");
            // Same Ninv under another enterprise must keep its date.
            AddCard("200000002", "Другой", "1001");
            ui.Parse(Row("1001", "Datavv=13.12.2020"));
            ui.Click("Update_Datavv_button1");

            Assert.Equal(new[] { "Обновление даты ввода в эксплуатацию - ёу!" }, ui.Boxes);
            // Ordering by unp puts 100000001 first: only its card takes the register date.
            Assert.Equal(new object[] { new DateTime(2020, 12, 13), new DateTime(2000, 1, 1) },
                Sql("SELECT datavv FROM \"OS\".tbobjos ORDER BY unp").Select(row => row[0]));
        }

        [Fact]
        public void Refresh_shows_repaired_values_and_Clear_empties_the_repair_log()
        {
            // Card 1000 in the database triggers a database Ninv repair, which opens the log.
            AddCard(Unp, UnpDop, "1000");
            ui.Check("Repair_Ninv_checkBox1", "Repair_Norma_checkBox1");
            ui.Parse(Row("1000", "Norma=30"));
            ui.Click("Test_data_button1");
            // Without Show_RE nothing is printed until Refresh is clicked.
            Assert.Empty(ui["Parse_file_richTextBox1"]);

            ui.Click("Refresh_log_button1");
            Assert.Equal(new[] { "Norma: 12.5" }, Lines(ui["Parse_file_richTextBox1"], "Norma"));
            Assert.StartsWith("Repair_Ninv_DB: 1000 ->-> ", ui["Load_data_richTextBox1"]);

            ui.Click("Clear_load_data_button1");
            Assert.Equal("", ui["Load_data_richTextBox1"]);
        }
    }
}
