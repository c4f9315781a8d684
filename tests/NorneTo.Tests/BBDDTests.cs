using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using NorneTo.Helpers;
using NorneTo.Model;
using WcfServiceLibraryBackLED;
using Xunit;

namespace NorneTo
{
    /// <summary>
    /// What BBDD and StatsHelper read of the window: the executable's folder.
    /// </summary>
    static class MainWindow
    {
        public static string ApplicationExePath = Path.GetTempPath();
    }
}

namespace NorneTo.Tests
{
    /// <summary>
    /// The client's database (BBDD) and statistics (StatsHelper), each test on a database of its own.
    /// </summary>
    public class BBDDTests
    {
        static string Carpeta()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        }

        /// <summary>
        /// A database as the client creates it on its first start, once its default apps are in.
        /// </summary>
        static BBDD NuevaBase()
        {
            BBDD.BBDDPath = Carpeta();
            BBDD bbdd = new BBDD();
            for (int i = 0; i < 50 && !Properties.Settings.Default.FirstInitCompleted; i++) Thread.Sleep(100);
            return bbdd;
        }

        /// <summary>
        /// Runs the SQL, with ? values, on the database in use; each row comes back as its columns joined by '|'.
        /// </summary>
        static List<string> Consultar(string sql, params object[] valores)
        {
            using (SQLiteConnection conexion = new SQLiteConnection(BBDD.BBDDConectionString))
            using (SQLiteCommand comando = new SQLiteCommand(sql, conexion))
            {
                conexion.Open();
                foreach (object valor in valores) comando.Parameters.AddWithValue(null, valor);
                List<string> filas = new List<string>();
                using (SQLiteDataReader lector = comando.ExecuteReader())
                    while (lector.Read())
                        filas.Add(string.Join("|", Enumerable.Range(0, lector.FieldCount).Select(i => lector.GetValue(i))));
                return filas;
            }
        }

        [Fact]
        public void A_new_database_stores_the_question_its_options_and_the_answer_to_it()
        {
            BBDD bbdd = NuevaBase();
            bbdd.InsertQuestion(new Question { questionID = 7, request = "2+2?", type = Question.Request.yes_no, response = ServiceHey.Response.No });
            bbdd.InsertRespuesta(ServiceHey.Response.No, false, 7);

            Assert.Equal(new[] { "7|2+2?" }, Consultar("select questionID, request from tbQuestions"));
            Assert.Equal(new[] { "0", "1" }, Consultar("select correctAnswer from tbPosiblesRespuestas where questionID = 7 order by respuestaID"));
            Assert.Equal(new[] { "7" }, Consultar("select questionID from tbRespuesta"));
        }

        [Fact]
        public void UpdateBBDD_updates_an_old_database_once_and_leaves_a_current_one_alone()
        {
            BBDD actual = NuevaBase();
            actual.AddApp("mygame", "My game");
            actual.UpdateBBDD();
            Assert.Single(Consultar("select * from tbAplicaciones where processName = 'mygame'"));

            // A database of version 0, as an old client left it: the next start updates it.
            BBDD.BBDDPath = Carpeta();
            string fichero = BBDD.BBDDPath + "\\" + BBDD.BBDDName;
            SQLiteConnection.CreateFile(fichero);
            BBDD.BBDDConectionString = "Data Source=" + fichero + ";";
            actual.CreateTablesForBBDD();
            actual.RegisterNewVersion("0", 0);
            actual.AddApp("mygame", "My game");
            new BBDD();
            Assert.Empty(Consultar("select * from tbQuestions"));
            Assert.Empty(Consultar("select * from tbAplicaciones where processName = 'mygame'"));
            for (int i = 0; i < 50 && Consultar("select * from tbAplicaciones").Count == 0; i++) Thread.Sleep(100);

            actual.AddApp("mygame", "My game");
            new BBDD();
            Assert.Single(Consultar("select * from tbAplicaciones where processName = 'mygame'"));
        }

        [Fact]
        public void The_app_use_table_adds_up_each_process_time_on_its_own_row()
        {
            NuevaBase();
            DateTime diez = new DateTime(2026, 1, 5, 10, 0, 0);
            // Two apps that are not in tbAplicaciones, and so have the same (empty) name.
            foreach (var evento in new[] { Tuple.Create(0, "uno"), Tuple.Create(5, "dos"), Tuple.Create(10, "uno"), Tuple.Create(20, "dos") })
                Consultar("insert into tbEventos (tipo, fecha, processName) values (?, ?, ?)", (int)ServiceHey.TypeStat.EXE, diez.AddMinutes(evento.Item1), evento.Item2);
            Consultar("insert into tbEventos (tipo, fecha) values (?, ?)", (int)ServiceHey.TypeStat.Background, diez.AddMinutes(30));

            List<StatsHelper.StatsAppUse> filas = StatsHelper.loadDataGridWithGroupStatsByAppUse();

            Assert.Equal(new[] { "uno|00:15:00", "dos|00:15:00" }, filas.Select(f => f.processName + "|" + f.timeOnIt).OrderByDescending(f => f));
        }
    }
}
