/*
 * Returns climate figures by Italian climate zone: a per-zone height gradient, a temperature
 * corrected by height with that gradient, and the number of days a given month contributes to one
 * of two periods. Giorni rebuilds its twelve-month table on every call from two nested selections,
 * first the period and then the zone, and returns one entry. The classes keep no state, so calls
 * can come in any order. Zones 1 to 6 have day tables, while the gradient lists cases 1 to 5.
 */
using System;

namespace FensaLix
{
   /// <summary>
   /// Climate tables: the height gradient and the monthly days of each period per climate zone.
   /// </summary>
   public static class Energy_UNI10349
    {
       public static class Gradiente
        {
           /// <summary>
           /// Every zone 1 to 5 returns 0, and any other value also returns 0.
           /// </summary>
           public static double Delta(int zona)
           {
               double d=0;

               // The switch has no default branch, so any zone outside 1 to 5 keeps the value d
               // was initialised with. A new gradient value for a zone must be set in that zone's
               // case.
               switch (zona)
               {
                   case 1:
                       d = 0;
                       break;
                   case 2:
                       d = 0;
                       break;
                   case 3:
                       d = 0;
                       break;
                   case 4:
                       d = 0;
                       break;
                   case 5:
                       d = 0;
                       break;
               }
               return d;
           }

           /// <summary>
           /// Example: Ter = 5, Z = 300, Zr = 100 and delta = 0.005 give 5 - 200 × 0.005 = 4.
           /// Because Delta always returns 0, passing its result returns Ter unchanged.
           /// </summary>
           static double Te(double Ter,double Z, double Zr, double delta)
           {
               // A point below the reference height has a negative Z - Zr, which raises the
               // result. Example: Ter = 5, Z = 50, Zr = 100 and delta = 0.005 give 5 + 0.25 =
               // 5.25.
               return Ter-((Z-Zr)*delta);
           }
        }

       /// <summary>
       /// The day counts here are also written out inline in the Qsol methods, so a change to one
       /// table must be repeated there to keep them in step.
       /// </summary>
       public static class ZoneClima
        {
           /// <summary>
           /// Period 1 fills the January–April and October–December days, and period 2 fills the
           /// complementary months. For one zone, the two periods add up to the whole month; for
           /// zone 4 in April, 15 + 15 = 30. An unknown periodo or Zclima leaves every month at 0.
           /// </summary>
           public static double Giorni(int Zclima, int periodo, int mese)
           {
               // C# fills a new double array with zeros. Any month that a case leaves unset, and
               // the whole table for an unknown selector, therefore stays 0.
               double[] giorni = new double[12];
               // For every zone, each month's period 1 and period 2 entries add up to that month's
               // length, with February fixed at 28. Each zone therefore totals 365 days.
               switch (periodo)
               {
                   case 1:
                       switch (Zclima)
                       {
                           case 1:
                               // In zone 1, period 1 ends halfway through March: 15 days here plus
                               // 16 in period 2 make 31.
                               giorni[0]=31;giorni[1]=28;giorni[2]=15;giorni[3]=0;giorni[4]=0;
                               giorni[5]=0;giorni[6]=0;giorni[7]=0;giorni[8]=0;giorni[9]=0;
                               giorni[10]=0;giorni[11]=31;
                               break;
                           case 2:
                               // Zone 2 gives period 1 all of March and no November days, so
                               // period 2 runs from April to November.
                               giorni[0]=31;giorni[1]=28;giorni[2]=31;giorni[3]=0;giorni[4]=0;
                               giorni[5]=0;giorni[6]=0;giorni[7]=0;giorni[8]=0;giorni[9]=0;
                               giorni[10]=0;giorni[11]=31;
                               break;
                           case 3:
                               giorni[0]=31;giorni[1]=28;giorni[2]=15;giorni[3]=0;giorni[4]=0;
                               giorni[5]=0;giorni[6]=0;giorni[7]=0;giorni[8]=0;giorni[9]=0;
                               // Zone 3 starts period 1 partway through November: 16 days here
                               // plus 14 in period 2 make 30.
                               giorni[10]=16;giorni[11]=31;
                               break;
                           case 4:
                               giorni[0]=31;giorni[1]=28;giorni[2]=31;giorni[3]=15;giorni[4]=0;
                               giorni[5]=0;giorni[6]=0;giorni[7]=0;giorni[8]=0;giorni[9]=0;
                               giorni[10]=30;giorni[11]=31;
                               break;
                           case 5:
                               giorni[0]=31;giorni[1]=28;giorni[2]=31;giorni[3]=15;giorni[4]=0;
                               // Zone 5 splits both April and October. For October, 17 days here
                               // plus 14 in period 2 make 31.
                               giorni[5]=0;giorni[6]=0;giorni[7]=0;giorni[8]=0;giorni[9]=17;
                               giorni[10]=30;giorni[11]=31;
                               break;
                           case 6:
                               // Zone 6 has the longest period 1: April 22 + 8 = 30 and October 27
                               // + 4 = 31 across the two periods.
                               giorni[0]=31;giorni[1]=28;giorni[2]=31;giorni[3]=22;giorni[4]=0;
                               giorni[5]=0;giorni[6]=0;giorni[7]=0;giorni[8]=0;giorni[9]=27;
                               giorni[10]=30;giorni[11]=31;
                               break;
                       }
                       break;
                   case 2:
                       switch (Zclima)
                       {
                           case 1:
                               // Period 2 mirrors period 1. Each entry is the month length minus
                               // the period 1 count for the same zone.
                               giorni[0]=0;giorni[1]=0;giorni[2]=16;giorni[3]=30;giorni[4]=31;
                               giorni[5]=30;giorni[6]=31;giorni[7]=31;
                               giorni[8]=30;giorni[9]=31;giorni[10]=30;giorni[11]=0;
                               break;
                           case 2:
                               giorni[0]=0;giorni[1]=0;giorni[2]=0;giorni[3]=30;giorni[4]=31;
                               giorni[5]=30;giorni[6]=31;giorni[7]=31;
                               giorni[8]=30;giorni[9]=31;giorni[10]=30;giorni[11]=0;
                               break;
                           case 3:
                               giorni[0]=0;giorni[1]=0;giorni[2]=16;giorni[3]=30;giorni[4]=31;
                               giorni[5]=30;giorni[6]=31;giorni[7]=31;
                               giorni[8]=30;giorni[9]=31;giorni[10]=14;giorni[11]=0;
                               break;
                           case 4:
                               giorni[0]=0;giorni[1]=0;giorni[2]=0;giorni[3]=15;giorni[4]=31;
                               giorni[5]=30;giorni[6]=31;giorni[7]=31;
                               giorni[8]=30;giorni[9]=31;giorni[10]=0;giorni[11]=0;
                               break;
                           case 5:
                               giorni[0]=0;giorni[1]=0;giorni[2]=0;giorni[3]=15;giorni[4]=31;
                               giorni[5]=30;giorni[6]=31;giorni[7]=31;
                               giorni[8]=30;giorni[9]=14;giorni[10]=0;giorni[11]=0;
                               break;
                           case 6:
                               giorni[0]=0;giorni[1]=0;giorni[2]=0;giorni[3]=8;giorni[4]=31;
                               giorni[5]=30;giorni[6]=31;giorni[7]=31;
                               giorni[8]=30;giorni[9]=4;giorni[10]=0;giorni[11]=0;
                               break;
                       }
                       break;
               }
               // mese is a 0-based index here (0 = January). A value outside 0–11 throws
               // IndexOutOfRangeException.
               return giorni[mese];
           }
        }
    }
}
