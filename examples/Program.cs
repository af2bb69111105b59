/*
 * Runs three demonstrations in sequence and prints their results to the console. The wall,
 * energy-limit and Glaser checks need no arguments. The database steps need three paths, in the
 * order project XML, sync XML, database. XmlToSqLiteSection rebuilds and fills the database first,
 * and UnitsSection then adds per-element U values to that same file before asking UNITS for each
 * room's results.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using FensaLix;

namespace Example
{
    // Esempio: una sezione per libreria. Example.exe [progetto.xml syncronous.xml database.db]
    static class Program
    {
        static void Main(string[] args)
        {
            // This section runs even with no arguments; the database steps below are skipped
            // unless all three paths are given.
            FensaLixSection();
            if (args.Length < 3)
                return;
            // The path is made absolute here so that the connections below and the UNITS calls,
            // which receive only this string, all resolve to the same file.
            string db = Path.GetFullPath(args[2]);
            XmlToSqLiteSection(args[0], args[1], db);
            UnitsSection(db);
        }

        // Nuovo database dallo schema, esportazione del CAD dove il codice la attende, conversione.
        static void XmlToSqLiteSection(string progetto, string sincro, string db)
        {
            // Starting from a deleted file means the schema script always runs against an empty
            // database.
            File.Delete(db);
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + db + ";Version=3;"))
            {
                conn.Open();
                // The whole Schema.sql text is sent as a single command, so it is taken from the
                // executable's folder, not from the working directory.
                new SQLiteCommand(File.ReadAllText(Path.Combine(Application.StartupPath, "Schema.sql")), conn).ExecuteNonQuery();
            }
            // Passing true overwrites a copy left by an earlier run instead of throwing.
            File.Copy(sincro, Application.StartupPath + "\\syncronous.xml", true);
            XmlDocument project = new XmlDocument();
            project.Load(progetto);
            Console.WriteLine("XmlToSqLite: coerenza dei vani {0}", XmlToSqLite.XmlToSqLite.CoerencyControl(project));
            // The caller owns the connection returned here, and the using block closes it after
            // both tables are printed.
            using (SQLiteConnection conn = XmlToSqLite.XmlToSqLite.InsertDataIntoSQlite(db, project))
            {
                Stampa(conn, "SELECT ID,Nome,Sup_int,Sup_est,Volume,Altezza,Piano,ZE,Sync FROM Vani ORDER BY ID");
                Stampa(conn, "SELECT ID,Nome,ID_ARCHLINE,Tipo,Vano,Vano_adiacente,Disperdente,Sup_int,Sup_est,Sup_disp,Volume,Volume_disp,Container,Sync FROM Elementi ORDER BY ID");
            }
        }

        /// <summary>
        /// Prints one header line of column names, then one line per row, with values joined by " |
        /// ".
        /// </summary>
        static void Stampa(SQLiteConnection conn, string sql)
        {
            using (SQLiteDataReader r = new SQLiteCommand(sql, conn).ExecuteReader())
            {
                string[] nomi = new string[r.FieldCount];
                for (int i = 0; i < nomi.Length; i++)
                    nomi[i] = r.GetName(i);
                Console.WriteLine("XmlToSqLite: " + string.Join(" | ", nomi));
                while (r.Read())
                {
                    object[] valori = new object[r.FieldCount];
                    r.GetValues(valori);
                    Console.WriteLine("XmlToSqLite: " + string.Join(" | ", valori));
                }
            }
        }

        // Trasmittanze del chiamante per tipo di elemento (1 muro, 2 solaio, 3 falda, 4 finestra, 5 porta).
        static readonly Dictionary<long, double> U = new Dictionary<long, double> { { 1, 0.35 }, { 2, 0.3 }, { 3, 0.28 }, { 4, 1.8 }, { 5, 2.0 } };

        static void UnitsSection(string db)
        {
            List<long> vani = new List<long>();
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + db + ";Version=3;"))
            {
                conn.Open();
                // Element rows are collected first so the reader is closed before the inserts
                // reuse the same connection.
                List<long[]> elementi = new List<long[]>();
                using (SQLiteDataReader r = new SQLiteCommand("SELECT ID,Tipo FROM Elementi", conn).ExecuteReader())
                    while (r.Read())
                        elementi.Add(new[] { r.GetInt64(0), r.GetInt64(1) });
                foreach (long[] e in elementi)
                {
                    SQLiteCommand ins = new SQLiteCommand("INSERT INTO Caratteristiche_termofisiche(ID,Valore_U) VALUES(@id,@u)", conn);
                    ins.Parameters.AddWithValue("@id", e[0]);
                    // For example, an element with Tipo 4 gets Valore_U 1.8.
                    ins.Parameters.AddWithValue("@u", U[e[1]]);
                    ins.ExecuteNonQuery();
                }
                using (SQLiteDataReader r = new SQLiteCommand("SELECT ID FROM Vani ORDER BY ID", conn).ExecuteReader())
                    while (r.Read())
                        vani.Add(r.GetInt64(0));
            }
            // UNITS receives only the database path and room ID, so the inserted U values must
            // already be committed, which happens as each insert executes.
            foreach (int vano in vani)
                Console.WriteLine("UNITS: vano {0}: btr,x {1:F4}, temperatura {2:F2} C", vano, UNITS.Btrx.CalculateBTRX(db, vano), UNITS.Btrx.CalculateRoomTemperature(db, vano));
        }

        // Muro di esempio dall'interno all'esterno: intonaco, laterizio, isolante, intonaco.
        static void FensaLixSection()
        {
            // Rows follow the same thickness and conductivity order as the layer rows of the
            // Glaser table below, from inside to outside.
            double[,] strati = { { 0.015, 0.7 }, { 0.25, 0.5 }, { 0.08, 0.035 }, { 0.02, 0.9 } };
            double r = Energy_UniEnIso6946.Rtot(strati);
            double u = Energy_UniEnIso6946.Invers(Energy_UniEnIso6946.Rtot(1, r));
            Console.WriteLine("FensaLix: resistenza degli strati {0:F4} m2K/W, U {1:F4} W/m2K", r, u);
            // Zona E, 2400 gradi giorno, S/V 0,6, limiti del 2010, residenziale
            double limite = Energy_EPlimite.Calcola_Epi_Limite(5, 2400, 0.6, 2010, 1);
            double epgl = Energy_DM26Giu2009.EPgl(Energy_DM26Giu2009.EPi(72, 0.8), 15);
            Console.WriteLine("FensaLix: EP limite {0:F2} kWh/m2, EPgl {1:F2} kWh/m2, classe {2}", limite, epgl, Energy_DM26Giu2009.ClasseEnergetica(limite, epgl));
            // 20/0 C, umidità 65/80 %; spessore, conducibilità, mu
            double[,] glaser = { { 20, 0, 0.65, 0.8 }, { 0.015, 0.7, 10, 0 }, { 0.25, 0.5, 7, 0 }, { 0.08, 0.035, 60, 0 }, { 0.02, 0.9, 20, 0 } };
            // The array is passed by ref, and the loop below reads columns 3 to 5 and the flag at
            // row 0, column 6 from whatever array comes back.
            Energy_UniEnIso13788.VerificaGlaser(ref glaser);
            // Row 0 holds the climate conditions, so layers start at index 1.
            for (int k = 1; k < glaser.GetLength(0); k++)
                Console.WriteLine("FensaLix: Glaser strato {0}: T {1:F2} C, psat {2:F0} Pa, p {3:F0} Pa", k, glaser[k, 3], glaser[k, 4], glaser[k, 5]);
            Console.WriteLine("FensaLix: Glaser {0}", glaser[0, 6] == 1 ? "condensa: serve un intonaco traspirante" : "nessuna condensa");
        }
    }
}
