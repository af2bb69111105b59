/*
 * Turns the roofs and walls of each Room in a project XML into SQL INSERT text for the Elementi
 * table, each kind built on its own worker thread. Both classes walk
 * ARCHXPProjectForEnergyBrowser/Room, read each Roof or Wall child, derive areas, volumes and
 * flags, and append one statement per element to the public ret builder. A second XML document is
 * only queried to fill the Sync column. Geometry values other than the XML fields come from static
 * methods on XmlToSqLite.
 */
using System;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Threading;
using System.Xml;
using System.Text;

namespace XmlToSqLite {
    /// <summary>
    /// Collects roof rows; the thread in work fills ret with INSERT statements, which the caller
    /// reads after the thread ends.
    /// </summary>
    public class ThreadTetti {
        private XmlDocument xmlDocument;
        /// <summary>
        /// Only queried, to count matching elements for each roof's Sync value.
        /// </summary>
        private XmlDocument sync;
        public Thread work;
        public StringBuilder ret;

        public ThreadTetti(XmlDocument xmlDocument, XmlDocument sync) {
            this.sync = sync;
            this.xmlDocument = xmlDocument;
            ret = new StringBuilder();
            // The thread is created but not started; a caller must start it and wait for it to
            // finish before reading ret, since ret is filled on that thread.
            work = new Thread(new ThreadStart(doWork));
        }

        private void doWork() {
            XmlNodeList vani = xmlDocument.SelectNodes("ARCHXPProjectForEnergyBrowser/Room");
            foreach(XmlNode vano in vani) {
                int ID_vano = Int32.Parse(vano.Attributes["ID"].InnerText);
                XmlNodeList tetti = vano.SelectNodes("Roof");
                foreach(XmlNode tetto in tetti) {
                    int id_falda = Int32.Parse(tetto.Attributes["ID"].InnerText);
                    String nome = "FALDA " + id_falda;
                    // Dots are turned into commas before parsing, so the parse expects a comma
                    // decimal separator; the value is then rounded to four places.
                    double area = Math.Round(Double.Parse(tetto.SelectSingleNode("Area").InnerText.Replace('.', ',')), 4);
                    double sup_est = Math.Round(XmlToSqLite.RoofExternalSurface(tetto), 4);
                    // For roofs the dispersing surface and volume are plain copies of the external
                    // surface and volume, unlike walls.
                    double sup_disp = sup_est;
                    double volume = Math.Round(XmlToSqLite.RoofVolume(tetto), 4);
                    double volume_disp = volume;
                    int disperdente;
                    // An OtherSideRoomID of -1 or 0 marks the element as dispersing (1); any other
                    // value means it borders another room (0).
                    if(tetto.SelectSingleNode("OtherSideRoomID").InnerText.Equals("-1") || tetto.SelectSingleNode("OtherSideRoomID").InnerText.Equals("0")) {
                        disperdente = 1;
                    } else {
                        disperdente = 0;
                    }
                    // Single quotes are doubled so the text stays inside the quoted SQL literal it
                    // is placed in.
                    String set = tetto.SelectSingleNode("Set").InnerText.Replace("'", "''"); 
                    double spessore = Math.Round(Double.Parse(tetto.SelectSingleNode("Thickness").InnerText.Replace('.', ',')), 4);
                    // Roofs carry no length or height, so both are written as 0.
                    double lunghezza = 0;
                    double altezza = 0;
                    double bussola = Math.Round(Double.Parse(tetto.SelectSingleNode("Compass").InnerText.Replace('.', ',')), 4);
                    double inclinazione = Math.Round(Double.Parse(tetto.SelectSingleNode("Gradient").InnerText.Replace('.', ',')), 4);
                    int vanoAdiacente = Int32.Parse(tetto.SelectSingleNode("OtherSideRoomID").InnerText);
                    // Dispersing elements always store -1 as the adjacent room, so a 0 in the XML
                    // also becomes -1.
                    if(disperdente == 1) {
                        vanoAdiacente = -1;
                    }
                    // Counts elements two levels under ARCHlineXP whose ID equals this roof's ID
                    // and which hold a UserParam with Code 'EB'; the count, not a flag, goes into
                    // Sync.
                    int sync = this.sync.SelectNodes("ARCHlineXP/*/*[UserParams/UserParam[@Code='EB'] and @ID='" + id_falda + "']").Count;
                    // Tipo is 3 for roofs, the seven following columns are 0, and Colore is 0;
                    // each double is printed and its commas turned back into dots for the SQL
                    // text.
                    ret.Append("INSERT INTO Elementi(Nome,ID_ARCHLINE,Sup_int,Sup_est,Sup_disp,Volume,Volume_disp,Disperdente,[Set],Spessore,Lunghezza,Altezza,Compass,Gradient,Vano_adiacente,Vano,Tipo,dim_agg_oriz,dim_agg_vert,dist_ostr_est,alt_ostr_est,alfa_vert,alfa_oriz,alfa_ostr,Sync,Colore) values('" + nome + "'," + id_falda + "," + area.ToString().Replace(',', '.') + "," + sup_est.ToString().Replace(',', '.') + "," + sup_disp.ToString().Replace(',', '.') + "," + volume.ToString().Replace(',', '.') + "," + volume_disp.ToString().Replace(',', '.') + "," + disperdente + ",'" + set + "'," + spessore.ToString().Replace(',', '.') + "," + lunghezza.ToString().Replace(',', '.') + "," + altezza.ToString().Replace(',', '.') + "," + bussola.ToString().Replace(',', '.') + "," + inclinazione.ToString().Replace(',', '.') + "," + vanoAdiacente + "," + ID_vano + ",3,0,0,0,0,0,0,0," + sync + "," + 0 + ");");
                }
            }
        }
    }

    /// <summary>
    /// Collects wall rows the same way as ThreadTetti, with its own thread and ret builder; its
    /// statements set Tipo to 1 and leave out the Colore column.
    /// </summary>
    public class ThreadMuri {
        private XmlDocument xmlDocument;
        private XmlDocument sync;
        public Thread work;
        public StringBuilder ret;

        public ThreadMuri(XmlDocument xmlDocument, XmlDocument sync) {
            this.xmlDocument = xmlDocument;
            this.sync = sync;
            ret = new StringBuilder();
            work = new Thread(new ThreadStart(doWork));
        }

        private void doWork() {
            XmlNodeList vani = xmlDocument.SelectNodes("ARCHXPProjectForEnergyBrowser/Room");
            foreach(XmlNode vano in vani) {
                int ID_vano = Int32.Parse(vano.Attributes["ID"].InnerText);
                XmlNodeList muri = vano.SelectNodes("Wall");
                foreach(XmlNode muro in muri) {
                    int id_muro = Int32.Parse(muro.Attributes["ID"].InnerText);
                    String nome = "MURO " + id_muro;
                    double superficie = Math.Round(Double.Parse(muro.SelectSingleNode("Area").InnerText.Replace('.', ',')), 4);
                    double sup_est = Math.Round(XmlToSqLite.WallExternalSurface(muro), 4);
                    // Unlike roofs, walls get dispersing surface and both volumes from four
                    // separate XmlToSqLite calls.
                    double sup_disp = Math.Round(XmlToSqLite.WallDispersantSurface(muro), 4);
                    double volume = Math.Round(XmlToSqLite.WallDispersantVolume(muro), 4);
                    double volume_disp = Math.Round(XmlToSqLite.WallNonDispersantVolume(muro), 4);
                    int disperdente;
                    if(muro.SelectSingleNode("OtherSideRoomID").InnerText.Equals("-1") || muro.SelectSingleNode("OtherSideRoomID").InnerText.Equals("0")) {
                        disperdente = 1;
                        // Only dispersing walls get the " - Esterno" suffix on their name.
                        nome += " - Esterno";
                    } else {
                        disperdente = 0;
                    }
                    String set = muro.SelectSingleNode("Set").InnerText.Replace("'", "''");
                    double spessore = Math.Round(Double.Parse(muro.SelectSingleNode("Thickness").InnerText.Replace('.', ',')), 4);
                    double lunghezza = Math.Round(Double.Parse(muro.SelectSingleNode("LineLength").InnerText.Replace('.', ',')), 4);
                    // Height is derived from area over line length, for example area 7.5 and
                    // length 3 give 2.5.
                    double altezza = Math.Round(superficie / lunghezza, 4);
                    double bussola = Math.Round(Double.Parse(muro.SelectSingleNode("Compass").InnerText.Replace('.', ',')), 4);
                    double inclinazione = Math.Round(Double.Parse(muro.SelectSingleNode("Gradient").InnerText.Replace('.', ',')), 4);
                    int vanoAdiacente = Int32.Parse(muro.SelectSingleNode("OtherSideRoomID").InnerText);
                    if(disperdente == 1) {
                        vanoAdiacente = -1;
                    }
                    int sync = this.sync.SelectNodes("ARCHlineXP/*/*[UserParams/UserParam[@Code='EB'] and @ID='" + id_muro + "']").Count;
                    // Only walls with a positive area write their computed geometry.
                    if(superficie > 0) {
                        ret.Append("INSERT INTO Elementi(Nome,ID_ARCHLINE,Sup_int,Sup_est,Sup_disp,Volume,Volume_disp,Disperdente,[Set],Spessore,Lunghezza,Altezza,Compass,Gradient,Vano_adiacente,Vano,Tipo,dim_agg_oriz,dim_agg_vert,dist_ostr_est,alt_ostr_est,alfa_vert,alfa_oriz,alfa_ostr,Sync) values('" + nome + "'," + id_muro + "," + superficie.ToString().Replace(',', '.') + "," + sup_est.ToString().Replace(',', '.') + "," + sup_disp.ToString().Replace(',', '.') + "," + volume.ToString().Replace(',', '.') + "," + volume_disp.ToString().Replace(',', '.') + "," + disperdente + ",'" + set + "'," + spessore.ToString().Replace(',', '.') + "," + lunghezza.ToString().Replace(',', '.') + "," + altezza.ToString().Replace(',', '.') + "," + bussola.ToString().Replace(',', '.') + "," + inclinazione.ToString().Replace(',', '.') + "," + vanoAdiacente + "," + ID_vano + ",1,0,0,0,0,0,0,0," + sync + ");");
                    } else {
                        // A wall with zero or negative area still gets a row, but every surface,
                        // volume, size and compass value is 0; only gradient, flags, set, rooms
                        // and Sync are kept.
                        ret.Append("INSERT INTO Elementi(Nome,ID_ARCHLINE,Sup_int,Sup_est,Sup_disp,Volume,Volume_disp,Disperdente,[Set],Spessore,Lunghezza,Altezza,Compass,Gradient,Vano_adiacente,Vano,Tipo,dim_agg_oriz,dim_agg_vert,dist_ostr_est,alt_ostr_est,alfa_vert,alfa_oriz,alfa_ostr,Sync) values('" + nome + "'," + id_muro + ",0,0,0,0,0," + disperdente + ",'" + set + "',0,0,0,0," + inclinazione.ToString().Replace(',', '.') + "," + vanoAdiacente + "," + ID_vano + ",1,0,0,0,0,0,0,0," + sync + ");");
                    }
                }
            }
        }
    }
}
