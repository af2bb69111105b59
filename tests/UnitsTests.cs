using System;
using System.Data.SQLite;
using System.IO;
using UNITS;
using Xunit;

namespace Tests
{
    // Vano 2 non riscaldato (zona 3): muro esterno 10 m² U 0,5, solaio a terra 20 m² U 0,3, muro verso il vano
    // riscaldato 1 8 m² U 0,25, muro verso il vano non riscaldato 3 12 m² U 1.
    // btr,x = (5 + 6) / (5 + 6 + 2) = 11/13 = 0,846154; temperatura 20 - 0,846154*20 = 3,0769.
    public class UnitsTests : IDisposable
    {
        readonly string db = Path.Combine(Path.GetTempPath(), "btrx_" + Guid.NewGuid().ToString("N") + ".db");

        public UnitsTests()
        {
            using (SQLiteConnection c = Db.Nuovo(db))
            {
                int[,] vani = { { 1, 1 }, { 2, 3 }, { 3, 3 }, { 4, 0 } };
                for (int i = 0; i < vani.GetLength(0); i++)
                {
                    Db.Esegui(c, "INSERT OR IGNORE INTO Zone_energetiche(ID,Tipologia) VALUES (@p0,@p0)", vani[i, 1]);
                    Db.Esegui(c, "INSERT INTO Vani(ID,ZE) VALUES (@p0,@p1)", vani[i, 0], vani[i, 1]);
                }
                Elemento(c, 1, 2, -1, 10, 0.5);
                Elemento(c, 2, 2, -2, 20, 0.3);
                Elemento(c, 3, 2, 1, 8, 0.25);
                Elemento(c, 4, 2, 3, 12, 1);
                Elemento(c, 5, 4, -1, 10, 0.5);
                Elemento(c, 6, 1, 2, 8, 0.25);
                Elemento(c, 7, 3, 2, 5, 1);
            }
        }

        static void Elemento(SQLiteConnection c, int id, int vano, int adiacente, double sup, double u)
        {
            Db.Esegui(c, "INSERT INTO Elementi(ID,Vano,Vano_adiacente,Sup_est) VALUES (@p0,@p1,@p2,@p3)", id, vano, adiacente, sup);
            Db.Esegui(c, "INSERT INTO Caratteristiche_termofisiche(ID,Valore_U) VALUES (@p0,@p1)", id, u);
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            File.Delete(db);
        }

        // Il muro verso il vano 3, non riscaldato, non conta.
        [Fact]
        public void VanoNonRiscaldato_BtrxETemperatura()
        {
            Assert.Equal(11.0 / 13, Btrx.CalculateBTRX(db, 2), 5);
            Assert.Equal(20 - 20 * 11.0 / 13, Btrx.CalculateRoomTemperature(db, 2), 4);
        }

        [Fact]
        public void VanoDiZonaRiscaldata_Zero()
        {
            Assert.Equal(0, Btrx.CalculateBTRX(db, 1));
            Assert.Equal(0, Btrx.CalculateBTRX(db, 4));
            Assert.Equal(20, Btrx.CalculateRoomTemperature(db, 4));
        }

        // Il vano 3 confina solo con il vano 2, non riscaldato: nessuna somma conta, btr,x 0 e non NaN.
        [Fact]
        public void VanoSenzaScambiContati_ZeroNonNaN()
        {
            Assert.Equal(0, Btrx.CalculateBTRX(db, 3));
            Assert.Equal(20, Btrx.CalculateRoomTemperature(db, 3));
        }
    }
}
