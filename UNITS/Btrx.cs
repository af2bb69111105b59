/*
 * Estimates a room's temperature from wall data in a SQLite database. CalculateBTRX reads each
 * element of the room with its area, U value, adjacent room and zone type. It splits area·U into
 * walls toward outside and walls toward rooms in zone type 0 or 1. CalculateRoomTemperature turns
 * the outside share into a point between the fixed inside and outside temperatures.
 */
using System;

namespace UNITS
{
    public static class Btrx
    {
        private static readonly double inTemperature = 20.0;
        private static readonly double outTemperature = 0.0;

        public static double CalculateRoomTemperature(string DBpath, int roomID)
        {
            // Linear interpolation: a factor of 0.75 gives 20 − 0.75 × 20 = 5.0, and a factor of 0
            // gives the inside value 20.
            return inTemperature - (CalculateBTRX(DBpath, roomID) * (inTemperature - outTemperature));
        }

        public static double CalculateBTRX(string DBpath, int roomID)
        {
            double req = 0.0;
            double res = 0.0;
            System.Data.SQLite.SQLiteConnection m_dbConnection;
            m_dbConnection = new System.Data.SQLite.SQLiteConnection("Data Source=" + DBpath + ";Version=3;");
            System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(m_dbConnection);
            m_dbConnection.Open();
            command.CommandText = "PRAGMA synchronous=OFF";
            command.ExecuteNonQuery();
            command.CommandText = "SELECT E.Sup_est,CE.Valore_U,E.Vano_adiacente,ZE.Tipologia from Elementi E inner join Vani V on(V.ID=E.Vano) inner join Zone_energetiche ZE on (ZE.ID=V.ZE) inner join Caratteristiche_termofisiche CE on (CE.ID=E.ID) where Vano=@roomID";
            command.Parameters.AddWithValue("@roomID", roomID);
            System.Data.SQLite.SQLiteDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                // The type is that of the room's own zone, so the first row with type 0 or 1 ends
                // the method with 0.0, after closing the reader and the connection.
                if (reader.GetInt32(3) == 0 || reader.GetInt32(3) == 1)
                {
                    reader.Close();
                    m_dbConnection.Close();
                    return 0.0;
                }
                // Adjacent values −1 and −2 both count as outside.
                if (reader.GetInt32(2) == -1 || reader.GetInt32(2) == -2)
                {
                    res += reader.GetFloat(0) * reader.GetFloat(1);
                }
                else
                {
                    // A second command runs on the same open connection while the main reader
                    // stays open. Only elements whose adjacent room lies in zone type 0 or 1 are
                    // added to req, and other elements are left out of both sums.
                    System.Data.SQLite.SQLiteCommand tmpCommand = new System.Data.SQLite.SQLiteCommand(m_dbConnection);
                    tmpCommand.CommandText = "SELECT ZE.Tipologia from Vani V inner join Zone_energetiche ZE on (ZE.ID=V.ZE) where V.ID=@adjacentID";
                    tmpCommand.Parameters.AddWithValue("@adjacentID", reader.GetInt32(2));
                    System.Data.SQLite.SQLiteDataReader tmpReader = tmpCommand.ExecuteReader();
                    tmpReader.Read();
                    int tmpTipologia = tmpReader.GetInt32(0);
                    if (tmpTipologia == 0 || tmpTipologia == 1)
                    {
                        req += reader.GetFloat(0) * reader.GetFloat(1);
                    }
                    tmpReader.Close();
                }
            }
            reader.Close();
            m_dbConnection.Close();
            // Ratio of area·U toward outside (res) over the total toward outside and conditioned
            // rooms. Example: res 6, req 2 gives 0.75. With no counted walls both sums are zero
            // and the result is 0.0, as for a conditioned room.
            return (req + res) == 0 ? 0.0 : res / (req + res);
        }
    }
}
