namespace FensaLix
{
   /// <summary>
   /// Static calculations for global primary energy and the energy-class letter.
   /// </summary>
   public static class Energy_DM26Giu2009
    {
       /// <summary>
       /// Calcola energia primaria globale con fattore di conversione
       /// </summary>
       /// <param name="EPiinv">Energia primaria (invernale)</param>
       /// <param name="EPacs">Energia primaria per ACS</param>
       /// <param name="Fpe">Fattore conversione EP in EPnr</param>
       /// <returns></returns>
       public static double EPgl(double EPiinv, double EPacs, double Fpe)
       { 
           // Example: EPiinv = 10 and Fpe = 2 give 10 × 2 × 11.86 = 237.2, and EPacs is added
           // after that.
           return EPiinv*Fpe*11.86+EPacs;
       }

       /// <summary>
       /// Calcola energia primaria globale
       /// </summary>
       /// <param name="EPi">Energia primaria (invernale)</param>
       /// <param name="EPacs">Energia primaria per ACS</param>
       /// <returns></returns>
       public static double EPgl(double EPi, double EPacs)
       {
           return EPi+EPacs;
       }

       /// <summary>
       /// Energia primaria indice
       /// </summary>
       /// <param name="EPiinv"></param>
       /// <param name="eta"></param>
       /// <returns></returns>
       public static double EPi(double EPiinv, double eta)
       {
           return EPiinv/eta;
       }

       /// <summary>
       /// The thresholds are tested from the worst class to the best. Each later test that passes
       /// overwrites the letter, so the last one that holds is the result. With EPi_lim = 100 the
       /// thresholds are G from 280, F below 280, E below 199, D below 146, C below 118, B below
       /// 87, A below 59 and A+ below 34.
       /// </summary>
       public static string ClasseEnergetica(double EPi_lim, double EPgl)
       {
           string s = "NC";
           if (EPgl >= (2.5 * EPi_lim) + 30)
               s = "G";
           if (EPgl < (2.5 * EPi_lim) + 30)
               s = "F";
           if (EPgl < (1.75 * EPi_lim) + 24)
               s = "E";
           if (EPgl < (1.25 * EPi_lim) + 21)
               s = "D";
           if (EPgl < (1 * EPi_lim) + 18)
               s = "C";
           if (EPgl < (0.75 * EPi_lim) + 12)
               s = "B";
           if (EPgl < (0.5 * EPi_lim) + 9)
               s = "A";
           if (EPgl < (0.25 * EPi_lim) + 9)
               s = "A+";

           return s;
       }
    }
}
