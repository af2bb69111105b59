/*
 * Computes monthly heat-balance terms for heating and cooling from plain numeric arguments: a
 * ventilation coefficient, solar and internal gains, transmission and ventilation exchanges with
 * an extra radiative flow, the summed envelope coefficient, and the gain utilisation factors.
 * Every method is static and reads only its arguments, so no state is shared and nothing inside
 * the class depends on call order. The methods link only through the caller, which passes results
 * along as numbers. The Htr_adj sums and the Hve_adj result fill the coefficient parameters of
 * QH_ht, QC_ht and FattoriUtilizzazione. Eta_Hgn and Eta_Cls then divide the gains by the QHht or
 * QCht exchange.
 */
using System;

namespace FensaLix
{
    public static class Energy_UniTs11300P1
    {
        /// <summary>
        /// Hve,adj
        /// </summary>
        /// <param name="NumeroVani"></param>
        /// <param name="Volume"></param>
        /// <param name="ricambi"></param>
        /// <param name="bvek"></param>
        /// <returns></returns>
        public static double Hve_adj(int NumeroVani ,double[] Volume, double[] ricambi, double[] bvek)
        {
            double ventVol = 0;
            double rhoCpAria = 1200;
            for(int i=0;i<NumeroVani;i++)
            {
                // Each room adds bvek × Volume × ricambi divided by 3600, so Volume 100, ricambi
                // 0.5 and bvek 1 add about 0.0139. All three arrays need at least NumeroVani
                // entries, and a NumeroVani of 0 or less skips the loop and returns 0.
                ventVol+=(bvek[i]*Volume[i]*ricambi[i])/3600;
            }
            // Scaling by 1200 after the loop turns the 0.0139 of the example into about 16.7.
            // Taken together, the division and the scaling make the result one third of the plain
            // sum of bvek × Volume × ricambi.
            return ventVol * rhoCpAria;
        }

        /// <summary>
        /// Parti numeriche di ISO 13790.
        /// </summary>
        public static class Qgn
        {
            /// <summary>
            /// Builds a day count for the month, then three shading factors per surface
            /// interpolated from two-row tables. It multiplies their product by the surface's
            /// effective solar area and by that month's Isol entry. It sums the surfaces and scales
            /// by days × 24. The number of surfaces is n_Sup, and mese runs from 1 to 12.
            /// </summary>
            public static double Qsol(int n_Sup, double t, int Zclima, int periodo, int mese, int[] tipo, int[] orientamento, double[] incl, double[,] Fhor_DTab, double[] alfa_Fhor, double[,] Fov_DTab, double[] alfa_Fov, double[,] Ffin_DTab, double[] alfa_Ffin, double[] Alfa_Fsh, double[] Upw, double[] R_F, double[] Area, double[,] dim, double[] Isol, double[] b_trl)
            {
                double tmp = 0;
                double[] Asol = new double[n_Sup];
                double[,] Fsh_ob = new double[n_Sup, 4];
                double[,] Asol_k = new double[n_Sup, 5];
                double[] giorni = new double[12];

                // periodo 2 fills the months at both ends of the year, and any other value fills
                // the middle months. In each case Zclima 1 to 6 picks the day counts. Any other
                // Zclima leaves every entry at 0, so the method then returns 0 whatever the
                // surfaces are.
                switch (periodo)
                {
                    case 2:
                        switch (Zclima)
                        {
                            case (1):
                                giorni[0] = 31; giorni[1] = 28; giorni[2] = 15; giorni[3] = 0; giorni[4] = 0; giorni[5] = 0;
                                giorni[6] = 0; giorni[7] = 0; giorni[8] = 0; giorni[9] = 0; giorni[10] = 0; giorni[11] = 31;
                                break;
                            case (2):
                                giorni[0] = 31; giorni[1] = 28; giorni[2] = 31; giorni[3] = 0; giorni[4] = 0; giorni[5] = 0;
                                giorni[6] = 0; giorni[7] = 0; giorni[8] = 0; giorni[9] = 0; giorni[10] = 0; giorni[11] = 31;
                                break;
                            case (3):
                                giorni[0] = 31; giorni[1] = 28; giorni[2] = 15; giorni[3] = 0; giorni[4] = 0; giorni[5] = 0;
                                giorni[6] = 0; giorni[7] = 0; giorni[8] = 0; giorni[9] = 0; giorni[10] = 16; giorni[11] = 31;
                                break;
                            case (4):
                                giorni[0] = 31; giorni[1] = 28; giorni[2] = 31; giorni[3] = 15; giorni[4] = 0; giorni[5] = 0;
                                giorni[6] = 0; giorni[7] = 0; giorni[8] = 0; giorni[9] = 0; giorni[10] = 30; giorni[11] = 31;
                                break;
                            case (5):
                                giorni[0] = 31; giorni[1] = 28; giorni[2] = 31; giorni[3] = 15; giorni[4] = 0; giorni[5] = 0;
                                giorni[6] = 0; giorni[7] = 0; giorni[8] = 0; giorni[9] = 17; giorni[10] = 30; giorni[11] = 31;
                                break;
                            case (6):
                                giorni[0] = 31; giorni[1] = 28; giorni[2] = 31; giorni[3] = 22; giorni[4] = 0; giorni[5] = 0;
                                giorni[6] = 0; giorni[7] = 0; giorni[8] = 0; giorni[9] = 27; giorni[10] = 30; giorni[11] = 31;
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        switch (Zclima)
                        {
                            case (1):
                                giorni[0] = 0; giorni[1] = 0; giorni[2] = 16; giorni[3] = 30; giorni[4] = 31; giorni[5] = 30;
                                giorni[6] = 31; giorni[7] = 31; giorni[8] = 30; giorni[9] = 31; giorni[10] = 30; giorni[11] = 0;
                                break;
                            case (2):
                                giorni[0] = 0; giorni[1] = 0; giorni[2] = 0; giorni[3] = 30; giorni[4] = 31; giorni[5] = 30;
                                giorni[6] = 31; giorni[7] = 31; giorni[8] = 30; giorni[9] = 31; giorni[10] = 30; giorni[11] = 0;
                                break;
                            case (3):
                                giorni[0] = 0; giorni[1] = 0; giorni[2] = 16; giorni[3] = 30; giorni[4] = 31; giorni[5] = 30;
                                giorni[6] = 31; giorni[7] = 31; giorni[8] = 30; giorni[9] = 31; giorni[10] = 14; giorni[11] = 0;
                                break;
                            case (4):
                                giorni[0] = 0; giorni[1] = 0; giorni[2] = 0; giorni[3] = 15; giorni[4] = 31; giorni[5] = 30;
                                giorni[6] = 31; giorni[7] = 31; giorni[8] = 30; giorni[9] = 31; giorni[10] = 0; giorni[11] = 0;
                                break;
                            case (5):
                                giorni[0] = 0; giorni[1] = 0; giorni[2] = 0; giorni[3] = 15; giorni[4] = 31; giorni[5] = 30;
                                giorni[6] = 31; giorni[7] = 31; giorni[8] = 30; giorni[9] = 14; giorni[10] = 0; giorni[11] = 0;
                                break;
                            case (6):
                                giorni[0] = 0; giorni[1] = 0; giorni[2] = 0; giorni[3] = 8; giorni[4] = 31; giorni[5] = 30;
                                giorni[6] = 31; giorni[7] = 31; giorni[8] = 30; giorni[9] = 4; giorni[10] = 0; giorni[11] = 0;
                                break;
                            default:
                                break;
                        }
                        break;
                }

                int i = 0;

                // One 2×3 buffer is reused for all three tables of every surface. It is
                // overwritten in full before each FattoreOmbraMedia call, so no values carry over
                // between calls.
                double[,] par_Asol = new double[2, 3];


                for (i = 0; i < n_Sup; i++)
                {

                    // Surface i owns rows i*2 and i*2+1 of each table, so every table needs 2 ×
                    // n_Sup rows and at least three columns. Column 0 is the angle, and columns 1
                    // and 2 are the two values that FattoreOmbraMedia interpolates.
                    par_Asol[0, 0] = Fhor_DTab[i * 2, 0];
                    par_Asol[0, 1] = Fhor_DTab[i * 2, 1];
                    par_Asol[0, 2] = Fhor_DTab[i * 2, 2];
                    par_Asol[1, 0] = Fhor_DTab[(i * 2) + 1, 0];
                    par_Asol[1, 1] = Fhor_DTab[(i * 2) + 1, 1];
                    par_Asol[1, 2] = Fhor_DTab[(i * 2) + 1, 2];

                    // The Fhor_DTab result goes to column 0, the Fov_DTab result to column 1 and
                    // the Ffin_DTab result to column 2. The int orientation is widened to double
                    // for the call.
                    Fsh_ob[i, 0] = Qgn.FattoreOmbraMedia(par_Asol, alfa_Fhor[i], orientamento[i]);

                    par_Asol[0, 0] = Fov_DTab[i * 2, 0];
                    par_Asol[0, 1] = Fov_DTab[i * 2, 1];
                    par_Asol[0, 2] = Fov_DTab[i * 2, 2];
                    par_Asol[1, 0] = Fov_DTab[(i * 2) + 1, 0];
                    par_Asol[1, 1] = Fov_DTab[(i * 2) + 1, 1];
                    par_Asol[1, 2] = Fov_DTab[(i * 2) + 1, 2];
                    Fsh_ob[i, 1] = Qgn.FattoreOmbraMedia(par_Asol, alfa_Fov[i], orientamento[i]);

                    par_Asol[0, 0] = Ffin_DTab[i * 2, 0];
                    par_Asol[0, 1] = Ffin_DTab[i * 2, 1];
                    par_Asol[0, 2] = Ffin_DTab[i * 2, 2];
                    par_Asol[1, 0] = Ffin_DTab[(i * 2) + 1, 0];
                    par_Asol[1, 1] = Ffin_DTab[(i * 2) + 1, 1];
                    par_Asol[1, 2] = Ffin_DTab[(i * 2) + 1, 2];
                    Fsh_ob[i, 2] = Qgn.FattoreOmbraMedia(par_Asol, alfa_Ffin[i], orientamento[i]);

                    // Column 3 holds the combined product, and it is the only column the later sum
                    // reads.
                    Fsh_ob[i, 3] = Fsh_ob_k(Fsh_ob[i, 0], Fsh_ob[i, 1], Fsh_ob[i, 2]);
                }

                for (i = 0; i < n_Sup; i++)
                {
                    Asol_k[i, 0] = Alfa_Fsh[i];
                    Asol_k[i, 1] = R_F[i];
                    Asol_k[i, 2] = Upw[i];
                    Asol_k[i, 3] = Area[i];
                    // Column 4 holds the effective area from Asol. The int tipo is widened to
                    // double, so it matches the exact comparison with 1 that Asol makes.
                    Asol_k[i, 4] = Qgn.Asol(tipo[i], Alfa_Fsh[i], R_F[i], Upw[i], Area[i]);
                }

                for (i = 0; i < n_Sup; i++)
                {
                    // Isol is indexed by mese - 1, so mese outside 1 to 12 throws
                    // IndexOutOfRangeException.
                    Asol[i] = Fsh_ob[i, 3] * Asol_k[i, 4] * Isol[mese-1];
                }
                for (i = 0; i < n_Sup; i++)
                {
                    tmp = tmp + Asol[i];
                }
                // A surface total of 50 in a month with 31 counted days gives 50 × 31 × 24 =
                // 37200. A month with 0 days gives 0.
                return tmp * giorni[mese-1] * 24;
            }

            /// <summary>
            /// A factor of exactly 0 counts as 1, so it drops out of the product instead of zeroing
            /// it. For example, 0, 0.8 and 0.9 give 1 × 0.8 × 0.9 = 0.72.
            /// </summary>
            static double Fsh_ob_k(double Fhor, double Fov, double Ffin)
            {
                if (Fhor == 0)
                {
                    Fhor = 1;
                }
                if (Fov == 0)
                {
                    Fov = 1;
                }
                if (Ffin == 0)
                {
                    Ffin = 1;
                }

                return Fhor * Fov * Ffin;
            }

            /// <summary>
            /// Type 1 multiplies the four values directly. Any other type uses (1 - R_F), and an R_F
            /// of 0 is replaced by 0.2. Example: Alfa_Fsh = 0.5, R_F = 0, Upw = 0.6 and Area = 2 give
            /// 0.5 × 0.8 × 0.6 × 2 = 0.48.
            /// </summary>
            static double Asol(double tipo, double Alfa_Fsh, double R_F, double Upw, double Area)
            {
                double out1 = 0;

                // tipo is a double compared exactly with 1. Type 1 keeps an R_F of 0, so its
                // result is then 0, because the 0.2 replacement applies only in the other branch.
                if (tipo == 1)
                {
                    out1 = Alfa_Fsh * R_F * Upw * Area;
                }
                else
                {
                    if (R_F == 0)
                    {
                        R_F = 0.2;
                    }

                    out1 = Alfa_Fsh * (1 - R_F) * Upw * Area;
                }

                return out1;
            }

            /// <summary>
            /// The two rows hold angle, A and B values: row 0 has alfa0, A0 and B0, and row 1 has
            /// alfa1, A45 and B45. A and B are interpolated linearly at alfa, then blended linearly
            /// by the orientation folded into 0 to 90.
            /// </summary>
            static double FattoreOmbraMedia(double[,] parametri, double alfa, double or)
            {
                double fuori = 0, A90 = 0, B90 = 0;

                double alfa0, alfa1, A0, B0, A45, B45;
                alfa0 = parametri[0, 0];
                alfa1 = parametri[1, 0];
                A0 = parametri[0, 1];
                A45 = parametri[1, 1];
                B0 = parametri[0, 2];
                B45 = parametri[1, 2];

                // For example, alfa0 = 0, alfa1 = 45, A0 = 1, A45 = 0.8, B0 = 0.9, B45 = 0.7 and
                // alfa = 15 give A90 ≈ 0.933 and B90 ≈ 0.833. The two rows need different angles,
                // since equal ones divide by zero in double arithmetic.
                A90 = A0 - ((A0 - A45) / (alfa1 - alfa0)) * (alfa - alfa0);
                B90 = B0 - ((B0 - B45) / (alfa1 - alfa0)) * (alfa - alfa0);

                // These steps fold 91–180, 181–270 and 271–359 down by 90, 180 and 270. So 180 and
                // 270 become 90, while 0 to 90 stay unchanged. Values outside 0 to 359 are not
                // folded.
                if ((or > 90) && (or <= 180))
                {
                    or = or - 90;
                }
                if ((or > 180) && (or <= 270))
                {
                    or = or - 180;
                }
                if ((or > 270) && (or <= 359))
                {
                    or = or - 270;
                }

                // At orientation 0 the result is A90, and at 90 it is B90. With the values above
                // and orientation 135, which folds to 45, the result is 0.933 − 0.1/90 × 45 ≈
                // 0.883.
                fuori = A90 - (A90 - B90) / 90 * or;

                return fuori;
            }

            /// <summary>
            /// fattore solare componente
            /// </summary>
            /// <param name="Fsh_ob_k"></param>
            /// <param name="Asol_k"></param>
            /// <param name="Isol_k"></param>
            /// <returns></returns>
            static double Fsol_k(double Fsh_ob_k, double Asol_k, double Isol_k)
            {
                // Gives the same per-surface term that Qsol and Qsol_Mensile compute inline:
                // shading product × effective area × irradiance.
                return Fsh_ob_k * Asol_k * Isol_k;
            }

            /// <summary>
            /// Follows the same steps as Qsol, with two differences. Each of the three shading
            /// arrays gives one ready-made factor per surface instead of a table to interpolate. A
            /// single Isol value applies to every surface.
            /// </summary>
            public static double Qsol_Mensile(int n_Sup, int Zclima, int periodo, int mese, double[] tipo, double[] incl, double[] Fhor_DTab, double[] Fov_DTab, double[] Ffin_DTab, double[] Alfa_Fsh, double[] Upw, double[] R_F, double[] Area, double Isol, double lat)
            {
                double tmp = 0;
                double[] Asol = new double[n_Sup];
                double[,] Fsh_ob = new double[n_Sup, 4];
                double[,] Asol_k = new double[n_Sup, 5];
                double[] giorni = new double[12];

                // The day tables, and the rule that an unknown Zclima gives all zeros, are the
                // same as in Qsol.
                switch (periodo)
                {
                    case 2:
                        switch (Zclima)
                        {
                            case (1):
                                giorni[0] = 31; giorni[1] = 28; giorni[2] = 15; giorni[3] = 0; giorni[4] = 0;
                                giorni[5] = 0; giorni[6] = 0; giorni[7] = 0; giorni[8] = 0; giorni[9] = 0;
                                giorni[10] = 0; giorni[11] = 31;
                                break;
                            case (2):
                                giorni[0] = 31; giorni[1] = 28; giorni[2] = 31; giorni[3] = 0; giorni[4] = 0;
                                giorni[5] = 0; giorni[6] = 0; giorni[7] = 0; giorni[8] = 0; giorni[9] = 0;
                                giorni[10] = 0; giorni[11] = 31;
                                break;
                            case (3):
                                giorni[0] = 31; giorni[1] = 28; giorni[2] = 15; giorni[3] = 0; giorni[4] = 0;
                                giorni[5] = 0; giorni[6] = 0; giorni[7] = 0; giorni[8] = 0; giorni[9] = 0;
                                giorni[10] = 16; giorni[11] = 31;
                                break;
                            case (4):
                                giorni[0] = 31; giorni[1] = 28; giorni[2] = 31; giorni[3] = 15; giorni[4] = 0;
                                giorni[5] = 0; giorni[6] = 0; giorni[7] = 0; giorni[8] = 0; giorni[9] = 0;
                                giorni[10] = 30; giorni[11] = 31;
                                break;
                            case (5):
                                giorni[0] = 31; giorni[1] = 28; giorni[2] = 31; giorni[3] = 15; giorni[4] = 0;
                                giorni[5] = 0; giorni[6] = 0; giorni[7] = 0; giorni[8] = 0; giorni[9] = 17;
                                giorni[10] = 30; giorni[11] = 31;
                                break;
                            case (6):
                                giorni[0] = 31; giorni[1] = 28; giorni[2] = 31; giorni[3] = 22; giorni[4] = 0;
                                giorni[5] = 0; giorni[6] = 0; giorni[7] = 0; giorni[8] = 0; giorni[9] = 27;
                                giorni[10] = 30; giorni[11] = 31;
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        switch (Zclima)
                        {
                            case (1):
                                giorni[0] = 0; giorni[1] = 0; giorni[2] = 16; giorni[3] = 30; giorni[4] = 31;
                                giorni[5] = 30; giorni[6] = 31; giorni[7] = 31; giorni[8] = 30; giorni[9] = 31;
                                giorni[10] = 30; giorni[11] = 0;
                                break;
                            case (2):
                                giorni[0] = 0; giorni[1] = 0; giorni[2] = 0; giorni[3] = 30; giorni[4] = 31;
                                giorni[5] = 30; giorni[6] = 31; giorni[7] = 31; giorni[8] = 30; giorni[9] = 31;
                                giorni[10] = 30; giorni[11] = 0;
                                break;
                            case (3):
                                giorni[0] = 0; giorni[1] = 0; giorni[2] = 16; giorni[3] = 30; giorni[4] = 31;
                                giorni[5] = 30; giorni[6] = 31; giorni[7] = 31; giorni[8] = 30; giorni[9] = 31;
                                giorni[10] = 14; giorni[11] = 0;
                                break;
                            case (4):
                                giorni[0] = 0; giorni[1] = 0; giorni[2] = 0; giorni[3] = 15; giorni[4] = 31;
                                giorni[5] = 30; giorni[6] = 31; giorni[7] = 31; giorni[8] = 30; giorni[9] = 31;
                                giorni[10] = 0; giorni[11] = 0;
                                break;
                            case (5):
                                giorni[0] = 0; giorni[1] = 0; giorni[2] = 0; giorni[3] = 15; giorni[4] = 31;
                                giorni[5] = 30; giorni[6] = 31; giorni[7] = 31; giorni[8] = 30; giorni[9] = 14;
                                giorni[10] = 0; giorni[11] = 0;
                                break;
                            case (6):
                                giorni[0] = 0; giorni[1] = 0; giorni[2] = 0; giorni[3] = 8; giorni[4] = 31;
                                giorni[5] = 30; giorni[6] = 31; giorni[7] = 31; giorni[8] = 30; giorni[9] = 4;
                                giorni[10] = 0; giorni[11] = 0;
                                break;
                            default:
                                break;
                        }
                        break;
                }

                int i = 0;

                for (i = 0; i < n_Sup; i++)
                {

                    // Each factor array needs n_Sup entries. Zeros in them still become 1 inside
                    // Fsh_ob_k.
                    Fsh_ob[i, 0] = Fhor_DTab[i];

                    Fsh_ob[i, 1] = Fov_DTab[i];

                    Fsh_ob[i, 2] = Ffin_DTab[i];

                    Fsh_ob[i, 3] = Fsh_ob_k(Fsh_ob[i, 0], Fsh_ob[i, 1], Fsh_ob[i, 2]);
                }

                for (i = 0; i < n_Sup; i++)
                {
                    Asol_k[i, 0] = Alfa_Fsh[i];
                    Asol_k[i, 1] = R_F[i];
                    Asol_k[i, 2] = Upw[i];
                    Asol_k[i, 3] = Area[i];
                    Asol_k[i, 4] = Qgn.Asol(tipo[i], Alfa_Fsh[i], R_F[i], Upw[i], Area[i]);
                }

                for (i = 0; i < n_Sup; i++)
                {
                    Asol[i] = Fsh_ob[i, 3] * Asol_k[i, 4] * Isol;
                }
                for (i = 0; i < n_Sup; i++)
                {
                    tmp = tmp + Asol[i];
                }
                // Only the day count depends on mese, and it must be 1 to 12 for the index to be
                // valid.
                return tmp * giorni[mese - 1] * 24;
            }

            /// <summary>
            /// Calcolo apporti gratuiti interni-ore
            /// </summary>
            /// <param name="periodo"></param>
            /// <param name="tempo"></param>
            /// <param name="apporti"></param>
            /// <returns></returns>
            public static double Qint(int periodo, int[] tempo, double apporti)
            {
                // periodo is used directly as an index into tempo, so tempo must have an entry at
                // that position. For example, tempo[periodo] = 720 hours with apporti 400 gives
                // 288000.
                return tempo[periodo] * apporti;
            }

            /// <summary>
            /// Calcolo apporti gratuiti interni-ore
            /// </summary>
            /// <param name="ore"></param>
            /// <param name="apporti"></param>
            /// <returns></returns>
            public static double Qint(int ore, double apporti)
            {
                // The same product without the lookup, so 720 and 400 again give 288000.
                return ore * apporti;
            }
        }

        /// <summary>
        /// analogo di Qh_ht,l.  
        /// </summary>
        public static class QH_ht
        {
            /// <summary>
            /// The result is the plain sum, so a negative ventilation term lowers it.
            /// </summary>
            public static double QHht(double QHtr, double QHve)
            {
                return QHtr + QHve;
            }


            public static double QHtr(double Htr_adj, double Tint, double Test, double tempo, double ExFlusso)
            {
                // For example, Htr_adj 100, a 15 degree difference, tempo 720 and ExFlusso 10 give
                // 1080000 + 7200 = 1087200. The extra flow is added even when the temperature
                // difference is zero.
                return (Htr_adj * (Tint - Test) * tempo) + (ExFlusso * tempo);
            }

            static double Qtr(double Htr_adj, double Tint_set_H, double Te, double Tempo)
            {
                // The first term of QHtr alone, without the extra flow.
                return Htr_adj * (Tint_set_H - Te) * Tempo;
            }

            /// <summary>
            /// The four constants multiply to 0.04 × 5 × 11 = 2.2. Each element therefore adds 2.2
            /// × Ue × Area × cos(AlfaElemento) × emissivity. All four arrays need NumeroElementi
            /// entries.
            /// </summary>
            public static double ExtraFlusso(int NumeroElementi, double[] AlfaElemento, double[] AreaElemento, double[] Ue, double[] emissivity)
            {
                double out1 = 0, tmp1 = 0;
                double h_eref = 0.04; //kW/M2/K
                double Deltatheta_er = 5; //K 
                double Theta_ar = 11; //K 
                for (int i = 0; i < NumeroElementi; i++)
                {
                    // AlfaElemento is in degrees. Math.PI/180 converts it to radians for the cosine,
                    // so 90° gives a cosine of 0. Each element uses 5 K times its own emissivity.
                    tmp1 = AreaElemento[i] * Math.Cos((Math.PI / 180) * AlfaElemento[i]);
                    // For example, Ue 0.3, area 10, angle 0 and emissivity 0.9 give 0.04 × 0.3 ×
                    // 10 × 1 × 5 × 0.9 × 11 = 5.94.
                    out1 = out1 + (h_eref * Ue[i] * tmp1 * Deltatheta_er * emissivity[i] * Theta_ar);
                }
                return out1;
            }

            public static double QHve(double Hve_adj, double Tint_set_H, double Te, double Tempo)
            {
                // When Te is above Tint_set_H the difference turns negative, and so does the
                // result.
                return Hve_adj * (Tint_set_H - Te) * Tempo;
            }
        }

        /// <summary>
        /// analogo di Qc_ht,l.  
        /// </summary>
        public static class QC_ht
        {
            public static double QCht(double QCtr, double QCve)
            {
                return QCtr + QCve;
            }


            public static double QCtr(double Htr_adj, double Tint, double Test, double tempo, double ExFlusso)
            {
                // Same formula as QHtr. When Test is above Tint the first term is negative, while
                // ExFlusso × tempo still adds a positive amount.
                return (Htr_adj * (Tint - Test) * tempo) + (ExFlusso * tempo);
            }

            static double Qtr(double Htr_adj, double Tint_set_C, double Te, double Tempo)
            {
                return Htr_adj * (Tint_set_C - Te) * Tempo;
            }

            /// <summary>
            /// Gives exactly the same result as QH_ht.ExtraFlusso for the same arguments.
            /// </summary>
            public static double ExtraFlusso(int NumeroElementi, double[] AlfaElemento, double[] AreaElemento, double[] Ue, double[] emissivity)
            {
                double out1 = 0, tmp1 = 0;
                double h_eref = 0.04; //kW/M2/K
                double Deltatheta_er = 5; //K 
                double Theta_ar = 11; //K 
                for (int i = 0; i < NumeroElementi; i++)
                {
                    // Same degree-to-radian conversion and emissivity as in the heating ExtraFlusso.
                    tmp1 = AreaElemento[i] * Math.Cos((Math.PI / 180) * AlfaElemento[i]);
                    out1 = out1 + (h_eref * Ue[i] * tmp1 * Deltatheta_er * emissivity[i] * Theta_ar);
                }
                return out1;
            }

            public static double QCve(double Hve_adj, double Tint_set_C, double Te, double Tempo)
            {
                // Same formula as QHve, with the cooling set point.
                return Hve_adj * (Tint_set_C - Te) * Tempo;
            }
        }
        /// <summary>
        ///  grandezze analoghe riferite all'involucro
        /// </summary>
        public static class Htr_adj
        {
            public static double Htradj(double Hd, double Hg, double Hu, double Ha)
            {
                // Ha() returns 0, so passing its result adds nothing. The total is then Hd + Hg +
                // Hu.
                return Hd + Hg + Hu + Ha;
            }

            /// <summary>
            /// Calcolo Hd, isolato
            /// </summary>
            /// <param name="NumeroElementi"></param>
            /// <param name="ArEl"></param>
            /// <param name="U"></param>
            /// <returns></returns>
            public static double Hd(int NumeroElementi, double[] ArEl, double[] U)
            {
                double out1 = 0;
                for (int i = 0; i < NumeroElementi; i++)
                {
                    // For example, areas 10 and 20 with U 0.5 and 0.3 give 5 + 6 = 11.
                    out1 = out1 + ArEl[i] * U[i];
                }
                return out1;
            }

            /// <summary>
            /// Calcolo Hg, contro terra
            /// </summary>
            /// <param name="NumeroElementi"></param>
            /// <param name="ArEl"></param>
            /// <param name="U"></param>
            /// <param name="btrg"></param>
            /// <returns></returns>
            public static double Hg(int NumeroElementi, double[] ArEl, double[] U, double[] btrg)
            {
                double out1 = 0;
                for (int i = 0; i < NumeroElementi; i++)
                {
                    // Same as Hd but scaled per element by btrg, so a btrg of 0.5 halves that
                    // element's share.
                    out1 = out1 + ArEl[i] * U[i] * btrg[i];
                }
                return out1;
            }

            /// <summary>
            /// Calcolo Hu, verso un ambiente non climatizzato
            /// </summary>
            /// <param name="NumeroElementi"></param>
            /// <param name="ArEl"></param>
            /// <param name="U"></param>
            /// <param name="btrx"></param>
            /// <returns></returns>
            public static double Hu(int NumeroElementi, double[] ArEl, double[] U, double[] btrx)
            {
                double out1 = 0;
                for (int i = 0; i < NumeroElementi; i++)
                {
                    // Each element's share is scaled by its own btrx, so a btrx of 0 removes the
                    // element.
                    out1 = out1 + ArEl[i] * U[i] * btrx[i];
                }
                return out1;
            }

            /// <summary>
            /// Calcolo Ha, da ambiente adiabatico   NOW = 0!!
            /// </summary>
            /// <returns></returns>
            public static double Ha()
            {
                // Always returns 0, whatever the envelope.
                return 0;
            }
        }

        public static class FattoriUtilizzazione
        {
            /// <summary>
            /// TipStrut 1 to 5 picks a per-area constant, multiplied by Af. Any other type leaves c
            /// at 0, which makes the result 0. For example, Af 100 with type 3 gives 16500000, then
            /// / 3600 / (Htradj + Hveadj = 200) ≈ 22.9.
            /// </summary>
            static double tao(double Af, int TipStrut, double Htradj, double Hveadj)
            {
                double c = 0;
                switch (TipStrut)
                {
                    case (1):
                        c = 80000 * Af;
                        break;
                    case (2):
                        c = 110000 * Af;
                        break;
                    case (3):
                        c = 165000 * Af;
                        break;
                    case (4):
                        c = 260000 * Af;
                        break;
                    case (5):
                        c = 370000 * Af;
                        break;
                }
                // A zero Htradj + Hveadj gives infinity, or NaN when c is also 0.
                return c / 3600 / (Htradj + Hveadj);
            }

            /// <summary>
            /// Eta_Hgn
            /// </summary>
            /// <param name="Qgn"></param>
            /// <param name="QHht"></param>
            /// <param name="Af"></param>
            /// <param name="TipStrut"></param>
            /// <param name="Htradj"></param>
            /// <param name="Hveadj"></param>
            /// <returns></returns>
            public static double Eta_Hgn(double Qgn, double QHht, double Af, int TipStrut, double Htradj, double Hveadj)
            {
                double out1 = 0, rapp = 0, A = 0, a0 = 1, tao0 = 15;
                // A ratio at or below 0, for example with no gains, takes the else branch and
                // returns A/(A+1), not 1.
                rapp = Qgn / QHht;
                // With the tao of 22.9 from above, A = 1 + 22.9/15 ≈ 2.53.
                A = a0 + (tao(Af, TipStrut, Htradj, Hveadj) / tao0);
                if ((rapp > 0) && (rapp != 1))
                {
                    // With A ≈ 2.53 and a ratio of 0.5, this gives (1 − 0.173)/(1 − 0.087) ≈
                    // 0.905. A ratio of exactly 1 would make both sides 0, so it goes to the else
                    // branch instead.
                    out1 = (1 - Math.Pow(rapp, A)) / (1 - Math.Pow(rapp, A + 1));
                }
                else
                {
                    out1 = A / (A + 1);
                }
                // This check runs last. It replaces whatever the infinite or NaN ratio produced
                // when QHht is 0.
                if (QHht == 0)
                {
                    out1 = 0;
                }
                return out1;
            }

            /// <summary>
            /// Eta_Cls
            /// </summary>
            /// <param name="Qgn"></param>
            /// <param name="QCht"></param>
            /// <param name="Aw"></param>
            /// <param name="Af"></param>
            /// <param name="TipStrut"></param>
            /// <param name="Htradj"></param>
            /// <param name="Hveadj"></param>
            /// <returns></returns>
            public static double Eta_Cls(double Qgn, double QCht, double Aw, double Af, int TipStrut, double Htradj, double Hveadj)
            {
                double out1 = 0, rapp = 0, A = 0, a0 = 8.1, tao0 = 17, gamw = 13;
                rapp = Qgn / QCht;
                // Af must be non-zero, because Aw/Af divides by it. For example, tao 22.9, Aw 20
                // and Af 100 give A = 8.1 + 1.35 − 2.6 ≈ 6.85.
                A = a0 + (tao(Af, TipStrut, Htradj, Hveadj) / tao0) - (gamw * (Aw / Af));

                // Unlike heating, the exponents are negative, a ratio of 0 or below gives 1, and
                // only a ratio of exactly 1 uses A/(A+1).
                if ((rapp > 0) && (rapp != 1))
                {
                    // With A ≈ 6.85 and a ratio of 0.5, this gives (1 − 115.2)/(1 − 230.4) ≈ 0.50.
                    // A ratio of 2 gives about 0.996.
                    out1 = (1 - Math.Pow(rapp, -A)) / (1 - Math.Pow(rapp, -(A + 1)));
                }
                else
                {
                    if (rapp == 1)
                    {
                        out1 = A / (A + 1);
                    }
                    else
                    {
                        out1 = 1;
                    }
                }
                // As in Eta_Hgn, this last check overrides the result computed from a division by
                // zero.
                if (QCht == 0)
                {
                    out1 = 0;
                }
                return out1;
            }
        }
    }
}
