using System;
using FensaLix;

namespace Example
{
    // Esempio: una sezione per libreria. Example.exe [progetto.xml syncronous.xml database.db]
    static class Program
    {
        static void Main(string[] args)
        {
            FensaLixSection();
        }

        // Muro di esempio dall'interno all'esterno: intonaco, laterizio, isolante, intonaco.
        static void FensaLixSection()
        {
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
            Energy_UniEnIso13788.VerificaGlaser(ref glaser);
            for (int k = 1; k < glaser.GetLength(0); k++)
                Console.WriteLine("FensaLix: Glaser strato {0}: T {1:F2} C, psat {2:F0} Pa, p {3:F0} Pa", k, glaser[k, 3], glaser[k, 4], glaser[k, 5]);
            Console.WriteLine("FensaLix: Glaser {0}", glaser[0, 6] == 1 ? "condensa: serve un intonaco traspirante" : "nessuna condensa");
        }
    }
}
