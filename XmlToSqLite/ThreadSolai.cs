/*
 * Builds SQL INSERT statements for the Elementi table from the Floor nodes of each Room in an
 * exported project document, on a separate thread. The constructor only creates the thread, so the
 * caller has to start work and wait for it to finish before reading ret. Each floor with non-zero
 * thickness adds one statement to ret, with its Sync value counted from a second document.
 */
using System;
using System.Xml;
using System.Threading;
using System.Windows.Forms;
using System.Text;

namespace XmlToSqLite
{
    public class ThreadSolai
    {
        /// <summary>
        /// Source document read for rooms and floors; sync is only queried for matching IDs.
        /// </summary>
        private XmlDocument xmlDocument;
        private XmlDocument sync;
        public Thread work;
        /// <summary>
        /// Filled by the worker thread only, with all statements concatenated into one string and
        /// no separators beyond each trailing semicolon.
        /// </summary>
        public StringBuilder ret;

        public ThreadSolai(XmlDocument xmlDocument, XmlDocument sync)
        {
            this.sync = sync;
            this.xmlDocument = xmlDocument;
            ret = new StringBuilder();
            work = new Thread(doWork);
        }

        private void doWork()
        {
            // trovo le stanze
            XmlNodeList nodeListRoom = xmlDocument.SelectNodes("ARCHXPProjectForEnergyBrowser/Room");
            foreach (XmlNode node in nodeListRoom)
            {
                // int.Parse throws if ID is missing or not an integer, which ends the thread with
                // nothing further appended.
                int intIDRoom = int.Parse(node.Attributes["ID"].InnerText);
                // per ogni stanza trovo i solai
                XmlNodeList nodeListFloor = node.SelectNodes("Floor");
                foreach (XmlNode nodeFloor in nodeListFloor)
                {
                    // Compares text exactly, so only "0" is skipped; a value like "0.0" still
                    // produces a row.
                    if (!nodeFloor.SelectSingleNode("Thickness").InnerText.Equals("0"))
                    {
                        int intIDFloor = int.Parse(nodeFloor.Attributes["ID"].InnerText);

                        string strNome = "SOLAIO " + intIDFloor;
                        // The decimal point is swapped to a comma before parsing, and each value
                        // is swapped back by ToString().Replace for the SQL text. For example,
                        // "12.5" parses as 12,5 and is written as 12.5.
                        double superficieInterna = Math.Round(double.Parse(nodeFloor.SelectSingleNode("Area").InnerText.Replace('.', ',')), 4);
                        double superficieEsterna = Math.Round(XmlToSqLite.FloorExternalSurface(nodeFloor), 4);
                        double superficieDispersa = superficieEsterna;
                        double volume = Math.Round(XmlToSqLite.FloorDisperdantVolume(nodeFloor), 4);
                        // Half the rounded volume, rounded again: a volume of 3.5 gives 1.75.
                        double volumeDispersa = Math.Round(volume / 2, 4);
                        int disperdente;
                        // OtherSideRoomID values -1, 0 and -2 mark a dispersing floor; any other
                        // ID is an adjacent room.
                        if (nodeFloor.SelectSingleNode("OtherSideRoomID").InnerText.Equals("-1") || nodeFloor.SelectSingleNode("OtherSideRoomID").InnerText.Equals("0") || nodeFloor.SelectSingleNode("OtherSideRoomID").InnerText.Equals("-2"))
                        {
                            disperdente = 1;
                        }
                        else
                        {
                            disperdente = 0;
                        }

                        // -1 and 0 get the " - Esterno" suffix and -2 gets " - Terreno", so a
                        // dispersing floor gets exactly one suffix.
                        if (nodeFloor.SelectSingleNode("OtherSideRoomID").InnerText.Equals("-1") || nodeFloor.SelectSingleNode("OtherSideRoomID").InnerText.Equals("0"))
                        {
                            strNome += " - Esterno";
                        }
                        if (nodeFloor.SelectSingleNode("OtherSideRoomID").InnerText.Equals("-2"))
                        {
                            strNome += " - Terreno";
                        }

                        string material = nodeFloor.SelectSingleNode("Set").InnerText;
                        double thickness = Math.Abs(Math.Round(double.Parse(nodeFloor.SelectSingleNode("Thickness").InnerText.Replace('.', ',')), 4));
                        double lunghezza = 0;
                        double altezza = 0;
                        double compass = Math.Round(double.Parse(nodeFloor.SelectSingleNode("Compass").InnerText.Replace('.', ',')), 4);
                        double gradient = Math.Round(double.Parse(nodeFloor.SelectSingleNode("Gradient").InnerText.Replace('.', ',')), 4);
                        int intIDLink = int.Parse(nodeFloor.SelectSingleNode("OtherSideRoomID").InnerText);
                        // Collapses 0 to -1 for dispersing floors while keeping -2, so
                        // Vano_adiacente ends up as -1, -2 or a room ID.
                        if (disperdente == 1 && intIDLink != -2)
                        {
                            intIDLink = -1;
                        }

                        // Counts elements two levels under ARCHlineXP whose ID equals this floor's
                        // ID and that have a UserParam with Code EB.
                        int intSync = sync.SelectNodes("ARCHlineXP/*/*[UserParams/UserParam[@Code='EB'] and @ID='" + intIDFloor + "']").Count;

                        // material has its single quotes doubled to stay inside the SQL string
                        // literal. Tipo is fixed at 2 and the seven columns after it are written
                        // as 0.
                        ret.Append("INSERT INTO Elementi(Nome,ID_ARCHLINE,Sup_int,Sup_est,Sup_disp,Volume,Volume_disp,Disperdente,[Set],Spessore,Lunghezza,Altezza,Compass,Gradient,Vano_adiacente,Vano,Tipo,dim_agg_oriz,dim_agg_vert,dist_ostr_est,alt_ostr_est,alfa_vert,alfa_oriz,alfa_ostr,Sync) values('"
                        + strNome
                        + "'," + intIDFloor
                        + "," + superficieInterna.ToString().Replace(',', '.')
                        + "," + superficieEsterna.ToString().Replace(',', '.')
                        + "," + superficieDispersa.ToString().Replace(',', '.')
                        + "," + volume.ToString().Replace(',', '.')
                        + "," + volumeDispersa.ToString().Replace(',', '.')
                        + "," + disperdente
                        + ",'" + material.Replace("'", "''")
                        + "'," + thickness.ToString().Replace(',', '.')
                        + "," + lunghezza.ToString().Replace(',', '.')
                        + "," + altezza.ToString().Replace(',', '.')
                        + "," + compass.ToString().Replace(',', '.')
                        + "," + gradient.ToString().Replace(',', '.')
                        + "," + intIDLink
                        + "," + intIDRoom
                        + ",2,0,0,0,0,0,0,0,"
                        + intSync
                        + ");");
                    }
                }
            }
        }
    }
}
