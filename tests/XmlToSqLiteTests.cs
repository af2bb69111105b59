using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using X = XmlToSqLite.XmlToSqLite;

namespace Tests
{
    static class Db
    {
        // Nuovo database energetico dallo schema che accompagna XmlToSqLite.
        public static SQLiteConnection Nuovo(string path)
        {
            // Each call creates or opens the file at this path and runs the whole Schema.sql,
            // which is expected in the test output folder.
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + path + ";Version=3;");
            conn.Open();
            Esegui(conn, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql")));
            return conn;
        }

        // I valori vanno nei parametri @p0, @p1, ...
        public static void Esegui(SQLiteConnection conn, string sql, params object[] valori)
        {
            SQLiteCommand cmd = new SQLiteCommand(sql, conn);
            for (int i = 0; i < valori.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, valori[i]);
            cmd.ExecuteNonQuery();
        }

        public static double Num(SQLiteConnection conn, string sql)
        {
            return Convert.ToDouble(new SQLiteCommand(sql, conn).ExecuteScalar());
        }

        // I valori della prima colonna, separati da '|'.
        public static string Col(SQLiteConnection conn, string sql)
        {
            string s = "";
            using (SQLiteDataReader r = new SQLiteCommand(sql, conn).ExecuteReader())
                while (r.Read())
                    s += (s.Length > 0 ? "|" : "") + r.GetValue(0);
            return s;
        }
    }

    // Sulle esportazioni di esempio (examples/): vano 1 riscaldato (R), vano 2 non riscaldato (NR), parete 12 in comune.
    public class XmlToSqLiteTests : IDisposable
    {
        /// <summary>
        /// Each test instance works in its own temporary folder, and Dispose deletes it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "x2s_" + Guid.NewGuid().ToString("N"));
        readonly string log;

        public XmlToSqLiteTests()
        {
            Directory.CreateDirectory(dir);
            log = Path.Combine(dir, "ade.log");
            // The replacement Ade library writes its commands to the file named by ADE_LOG. This
            // variable is process-wide, so the last constructor to run decides where the log goes.
            Environment.SetEnvironmentVariable("ADE_LOG", log);
        }

        public void Dispose()
        {
            // Pooled connections keep the SQLite file open, so without clearing the pools the
            // recursive delete fails on the locked database.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(dir, true);
        }

        static XmlDocument Progetto()
        {
            XmlDocument d = new XmlDocument();
            d.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "progetto.xml"));
            return d;
        }

        static XmlDocumentFragment Frammento(XmlDocument d, string xml)
        {
            XmlDocumentFragment f = d.CreateDocumentFragment();
            f.InnerXml = xml;
            return f;
        }

        // Come fa il CAD: l'esportazione di sincronizzazione dove InsertDataIntoSQlite la attende.
        SQLiteConnection Converti(XmlDocument progetto, bool nuovoDb = true)
        {
            string db = Path.Combine(dir, "energia.db");
            if (nuovoDb)
                Db.Nuovo(db).Dispose();
            // Overwrite is on so a leftover file from an earlier run does not make the copy fail.
            // The conversion is expected to delete this file afterwards.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sincro.xml"), Application.StartupPath + "\\syncronous.xml", true);
            return X.InsertDataIntoSQlite(db, progetto);
        }

        [Fact]
        public void InsertDataIntoSQlite_VaniElementiEComandoAlCad()
        {
            using (SQLiteConnection c = Converti(Progetto()))
            {
                Assert.Equal("1|3", Db.Col(c, "SELECT ZE FROM Vani ORDER BY ID"));
                Assert.Equal("1|1", Db.Col(c, "SELECT Sync FROM Vani ORDER BY ID"));
                // 20 + muri esterni (8,5*0,3/2 + 8,6*0,3/2 + 10,6*0,3/2) + comune (10,5*0,2/2)/2 = 24,68
                Assert.Equal(24.68, Db.Num(c, "SELECT Sup_est FROM Vani WHERE ID=1"), 6);
                // muro esterno 11: (4+0,2+0,3) * (12/4 + 0,3*(1+0,5*2)) = 16,2; volume (12+16,2+radice(194,4))*0,3/3
                Assert.Equal("1|-1|16.2", Db.Col(c, "SELECT Disperdente||'|'||Vano_adiacente||'|'||Sup_est FROM Elementi WHERE ID_ARCHLINE=11"));
                Assert.Equal(4.2143, Db.Num(c, "SELECT Volume FROM Elementi WHERE ID_ARCHLINE=11"), 4);
                // parete in comune: una riga per vano verso l'altro, non disperdente, volume intero (15*3*0,2/3 = 3), disperdente la metà
                Assert.Equal("1,2,0,3.0,1.5|2,1,0,3.0,1.5", Db.Col(c, "SELECT Vano||','||Vano_adiacente||','||Disperdente||','||Volume||','||Volume_disp FROM Elementi WHERE ID_ARCHLINE=12 ORDER BY Vano"));
                // solaio 16: volume intero, disperdente la metà
                Assert.Equal(2, Db.Num(c, "SELECT Volume/Volume_disp FROM Elementi WHERE ID_ARCHLINE=16"), 3);
                // il primo solaio del piano 0 va verso terra, il soffitto verso l'esterno
                Assert.Equal("SOLAIO 16 - Terreno,-2|SOLAIO 17 - Esterno,-1", Db.Col(c, "SELECT Nome||','||Vano_adiacente FROM Elementi WHERE Vano=1 AND Tipo=2 ORDER BY ID_ARCHLINE"));
                // la finestra sta nel muro 11, verso l'esterno
                Assert.Equal(Db.Num(c, "SELECT ID FROM Elementi WHERE ID_ARCHLINE=11"), Db.Num(c, "SELECT Container FROM Elementi WHERE ID_ARCHLINE=15"));
                Assert.Equal("-1|1|0", Db.Col(c, "SELECT Vano_adiacente||'|'||Disperdente||'|'||Sync FROM Elementi WHERE ID_ARCHLINE=15"));
                Assert.Equal("1|0", Db.Col(c, "SELECT Sync FROM Elementi WHERE ID_ARCHLINE IN (11,14) ORDER BY ID_ARCHLINE"));
                // The seeded zone and plant tables must hold 4 rows in total after a fresh
                // conversion.
                Assert.Equal(4, Db.Num(c, "SELECT COUNT(*) FROM Zone_acustiche") + Db.Num(c, "SELECT COUNT(*) FROM Zone_energetiche") + Db.Num(c, "SELECT COUNT(*) FROM Impianti_CI"));
            }
            string[] righe = File.ReadAllLines(log);
            // The first logged command asks the CAD for the synchronisation export and quotes the
            // path of the file it must write.
            Assert.Equal("SYSTEMDIALOG XML ROOMBOOK WINDOW DOOR ROOF SLAB SINGLE; \"" + Application.StartupPath + "\\syncronous.xml\";", righe[0]);
            Assert.Equal("#ADDSTRING #COSTPARAMETER \"EB\" \"EB\" \"EB\" \"1\" \"1\" #ENTER SELECT SELINDEX 14 SELINDEX 15 SELINDEX 22 SELINDEX 26 #ENTER #ENTER", righe[1]);
            Assert.False(File.Exists(Application.StartupPath + "\\syncronous.xml"));
        }

        // Una porta e una finestra nella parete in comune: vano adiacente dal muro che le contiene, volume intero, metà disperdente.
        [Fact]
        public void Porta_NellaPareteInComune()
        {
            XmlDocument p = Progetto();
            XmlNode w12 = p.SelectSingleNode("//Room[@ID=1]/Wall[@ID=12]");
            w12.ParentNode.InsertAfter(Frammento(p, "<Door ID='19'><Set>Porta</Set><x>0.9</x><y>2.1</y><Area>1.89</Area><Compass>270</Compass><Gradient>90</Gradient><OtherSideRoomID>2</OtherSideRoomID></Door>"
                + "<Window ID='20'><Set>Finestra</Set><x>1</x><y>1</y><Area>1</Area><Compass>270</Compass><Gradient>90</Gradient><OtherSideRoomID>2</OtherSideRoomID></Window>"), w12);
            using (SQLiteConnection c = Converti(p))
            {
                // The door takes its volume from the thickness of the wall that contains it: 1.89
                // m² * 0.2 = 0.378, and half of that, 0.189, counts as dispersing.
                Assert.Equal("5|1|2|0|0.378|0.189", Db.Col(c, "SELECT Tipo||'|'||Vano||'|'||Vano_adiacente||'|'||Disperdente||'|'||Volume||'|'||Volume_disp FROM Elementi WHERE ID_ARCHLINE=19"));
                // Same rule for the window: 1 m² * 0.2 = 0.2 in volume and 0.1 dispersing.
                Assert.Equal("4|0.2|0.1", Db.Col(c, "SELECT Tipo||'|'||Volume||'|'||Volume_disp FROM Elementi WHERE ID_ARCHLINE=20"));
                Assert.Equal(Db.Num(c, "SELECT ID FROM Elementi WHERE ID_ARCHLINE=12 AND Vano=1"), Db.Num(c, "SELECT Container FROM Elementi WHERE ID_ARCHLINE=19"));
            }
        }

        static string Record(int id, int altro, int vano)
        {
            // The apostrophes in the name check that quotes pass into the database unchanged.
            return "<Record><ID>" + id + "</ID><OtherRoom>" + altro + "</OtherRoom><CurrentRoom>" + vano + "</CurrentRoom><Gestore>G</Gestore><Nome>Muro 'A'</Nome><Valore>0.5</Valore>"
                + "<dim_agg_oriz>0.1</dim_agg_oriz><dim_agg_vert>0.2</dim_agg_vert><dist_ostr_est>3</dist_ostr_est><alt_ostr_est>4</alt_ostr_est><alfa_vert>5</alfa_vert><alfa_oriz>6</alfa_oriz><alfa_ostr>7</alfa_ostr></Record>";
        }

        // Con Sinc.xml accanto al database le zone non si seminano di nuovo e i valori salvati vanno solo sulle righe sincronizzate.
        [Fact]
        public void SincXml_ValoriSalvatiSulleRigheSincronizzate()
        {
            // Four zones are seeded by hand. The conversion below keeps this database, and only
            // zones 1 and 2, the ones the rooms point to, are expected to remain.
            using (SQLiteConnection c = Db.Nuovo(Path.Combine(dir, "energia.db")))
                for (int ze = 0; ze < 4; ze++)
                    Db.Esegui(c, "INSERT INTO Zone_energetiche(ID,Nome,Tipologia) VALUES (@p0,@p1,@p0)", ze, "Zona " + ze);
            File.WriteAllText(Path.Combine(dir, "Sinc.xml"), "<Sinc>" + Record(11, -1, 1) + Record(14, -1, 1) + "<Vano><ID>2</ID><ZE>2</ZE></Vano></Sinc>");
            using (SQLiteConnection c = Converti(Progetto(), false))
            {
                Assert.Equal("G|Muro 'A'|0.5|0.1|0.2|3.0|4.0|5.0|6.0|7.0", Db.Col(c, "SELECT Gestore_Trasmittanze||'|'||Nome_Trasmittanza||'|'||Valore_U||'|'||dim_agg_oriz||'|'||dim_agg_vert||'|'||dist_ostr_est||'|'||alt_ostr_est||'|'||alfa_vert||'|'||alfa_oriz||'|'||alfa_ostr FROM Elementi WHERE ID_ARCHLINE=11"));
                // Wall 14 also has a record in Sinc.xml, but its row is not synchronised (Sync 0),
                // so Valore_U stays NULL and reads as empty.
                Assert.Equal("", Db.Col(c, "SELECT Valore_U FROM Elementi WHERE ID_ARCHLINE=14"));
                // Room 2 takes ZE 2 from the Vano entry in Sinc.xml.
                Assert.Equal("1,0|2,0", Db.Col(c, "SELECT ZE||','||ZA FROM Vani ORDER BY ID"));
                Assert.Equal("1|2", Db.Col(c, "SELECT ID FROM Zone_energetiche ORDER BY ID"));
                Assert.Equal(0, Db.Num(c, "SELECT COUNT(*) FROM Zone_acustiche"));
            }
        }

        [Fact]
        public void Coerenza_VaniPuntatiEDueEsportazioni()
        {
            XmlDocument p = Progetto();
            Assert.True(X.CoerencyControl(p));
            // The second export is a fresh load of the same file, so the two exports match.
            Assert.True(X.CoerencySyncronousCheck(p, Progetto()));
            XmlNode finestra = p.SelectSingleNode("//Window");
            finestra.ParentNode.RemoveChild(finestra);
            // After the window is removed, the element counts of the two exports no longer agree.
            Assert.False(X.CoerencySyncronousCheck(p, Progetto()));
            // Room 99 does not exist, so the reference from wall 14 breaks the coherency check.
            p.SelectSingleNode("//Wall[@ID=14]/OtherSideRoomID").InnerText = "99";
            Assert.False(X.CoerencyControl(p));
        }

        // 8 muri (il 12 in entrambi i vani), 4 solai, nessuna falda, 1 finestra, nessuna porta.
        [Fact]
        public void SyncronousFile_ConteggiPerTipo()
        {
            string f = Path.Combine(dir, "conteggi.xml");
            X.SyncronousFile(f, Progetto());
            XmlDocument d = new XmlDocument();
            d.Load(f);
            // The order of the tag names in this array must match the expected string.
            Assert.Equal("8|4|0|1|0", string.Join("|", new[] { "CountWall", "CountFloor", "CountRoof", "CountWindow", "CountDoor" }.Select(t => d.SelectSingleNode("CountElement/" + t).InnerText)));
        }

        // Un muro finto (verso il suo stesso vano, 1 m, 3 m², 0,1 m a 90° dal precedente) torna nel vano.
        [Fact]
        public void DeleteFakeWall_RestituisceAreaEVolume()
        {
            XmlDocument p = Progetto();
            XmlNode w11 = p.SelectSingleNode("//Wall[@ID=11]");
            w11.ParentNode.InsertAfter(Frammento(p, "<Wall ID='18'><Set>x</Set><LineLength>1</LineLength><Area>3</Area><Thickness>0.1</Thickness><Compass>90</Compass><Gradient>90</Gradient><OtherSideRoomID>1</OtherSideRoomID></Wall>"), w11);
            X.DeleteFakeWall(p);
            Assert.Null(p.SelectSingleNode("//Wall[@ID=18]"));
            // muro precedente 4 + 0,1/sin 90°; area 20 + 1*0,1; volume 60 + 3*0,1
            Assert.Equal(4.1, double.Parse(w11.SelectSingleNode("LineLength").InnerText), 9);
            Assert.Equal("20.1|60.3", p.SelectSingleNode("//Room[@ID=1]/RoomArea").InnerText + "|" + p.SelectSingleNode("//Room[@ID=1]/RoomVolume").InnerText);
            Assert.Equal(20.1, double.Parse(p.SelectSingleNode("//Floor[@ID=16]/Area").InnerText), 9);
        }

        // Un vano con soli solai di spessore 0 riceve il solaio verso l'esterno che manca (2*20 m²).
        [Fact]
        public void DetectExternalFloor_SoloSolaiSenzaSpessore()
        {
            XmlDocument p = Progetto();
            foreach (XmlNode t in p.SelectNodes("//Room[@ID=1]/Floor/Thickness"))
                t.InnerText = "0";
            // The missing floor is appended as the room's third Floor node, with area 2 * 20 = 40
            // and OtherSideRoomID -1 for the outside.
            X.detectExternalFloor(p);
            Assert.Equal("40|-1", p.SelectSingleNode("//Room[@ID=1]/Floor[3]/Area").InnerText + "|" + p.SelectSingleNode("//Room[@ID=1]/Floor[3]/OtherSideRoomID").InnerText);
        }

        // Vani adiacenti senza doppioni anche con tre nodi dello stesso vano; il vano dall'altra parte di un solaio.
        [Fact]
        public void GetNearRoomEGetOtherRoomFloor()
        {
            XmlDocument p = Progetto();
            XmlNode r2 = p.SelectSingleNode("//Room[@ID=2]");
            // With two clones, room 2 appears in three nodes, yet it must be listed only once.
            r2.ParentNode.AppendChild(r2.CloneNode(true));
            r2.ParentNode.AppendChild(r2.CloneNode(true));
            Assert.Equal(new[] { 2 }, X.GetNearRoom(p.SelectSingleNode("//Room[@ID=1]")));
            // Room 3 is the only room whose floor 17 points back to room 1.
            r2.ParentNode.AppendChild(Frammento(p, "<Room ID='3'><Floor ID='17'><OtherSideRoomID>1</OtherSideRoomID></Floor></Room>"));
            Assert.Equal(new[] { 3 }, X.getOtherRoomFloor(p.SelectSingleNode("//Room[@ID=1]/Floor[@ID=17]")));
        }

        // Con un livello -1 i livelli scalano a 0 e 1: verso terra va solo il solaio del piano più basso.
        [Fact]
        public void CorrectLevel_LivelloNegativo()
        {
            XmlDocument p = Progetto();
            p.SelectSingleNode("//Room[@ID=1]/LevelName").InnerText = "-1";
            X.CorrectLevel(p);
            X.DetectFloorToGround(p);
            Assert.Equal("0|1", p.SelectSingleNode("//Room[@ID=1]/LevelName").InnerText + "|" + p.SelectSingleNode("//Room[@ID=2]/LevelName").InnerText);
            // After the shift, floor 16 of room 1 on level 0 goes to the ground (-2), while floor
            // 26 on level 1 does not.
            Assert.Equal("-2|0", p.SelectSingleNode("//Floor[@ID=16]/OtherSideRoomID").InnerText + "|" + p.SelectSingleNode("//Floor[@ID=26]/OtherSideRoomID").InnerText);
        }

        // Il sostituto della Ade.2010.dll scrive il comando in ADE_LOG.
        [Fact]
        public void SendCommandtoArchline_ArrivaAlCad()
        {
            X.sendCommandtoArchline("SELECT SELINDEX 7");
            // The whole log must hold exactly this one line, which relies on the log path being
            // new for each test instance.
            Assert.Equal(new[] { "SELECT SELINDEX 7" }, File.ReadAllLines(log));
        }
    }
}
