/*
 * Computes an energy-performance limit by two linear interpolations: first across degree-days (GG)
 * within a climate zone, then across SV between 0.2 and 0.9. Calcola_Epi_Limite calls
 * Epi_limite_zoneclimatiche, which writes the zone's bracket values into static fields.
 * Calcola_Epi_Limite then reads those fields, so the helper must run first. The fields are shared
 * by every call to the class.
 */
using System;

namespace FensaLix
{
   
	/// <summary>
	/// Norma di riferimento art. 6 del DLGS 192
	/// </summary>
	public class Energy_EPlimite
	{
		#region variabili private
		/// <summary>
		/// EpA and EpB hold the SV 0.2 values at the zone's lower and upper degree-day bounds, and
		/// EpA1 and EpB1 the same for SV 0.9. Ep02 and Ep09 hold the values interpolated for the
		/// given GG.
		/// </summary>
		private static double EpA,EpA1,EpB,EpB1,Ep02,Ep09;
		#endregion

		/// <summary>
		/// Determina la variabile in ambito Ep.
		/// </summary>
		/// <param name="Zona">ParametroZona</param>
		/// <param name="GG">gradi giorno</param>
		/// <param name="SV">Superficie disperdente linda</param>
		/// <param name="annoriferimento">Anno per la legge di riferimento</param>
		/// <param name="Cat">parametro: residenziale o non residenziale</param>
		/// <returns></returns>
		public static double Calcola_Epi_Limite(int Zona,double GG,double SV,int annoriferimento, int Cat)
		{
			try
			{
				// GGP and GGO are the zone's lower and upper degree-day bounds. Zone 6 has no
				// upper bound, so GGO stays 0 and the range check below treats that zone
				// separately. Zones outside 1 to 6 leave both bounds at 0.
				double GGO =0;
				double GGP =0;
				double Risultato;
				switch (Zona)
				{
					case 1:
						GGO = 600;
						GGP = 0;
						break;
					case 2:
						GGO = 900;
						GGP = 601;
						break;
					case 3:
						GGO = 1400;						
						GGP = 901;
						break;
					case 4:
						GGO = 2100;
						GGP = 1401;
						break;
					case 5:
						GGO = 3000;
						GGP = 2101;
						break;
					case 6:
						GGO = 0;
						GGP = 3001;
						break;		
				}

				// Must run before the block below, which reads the static fields this call sets.
				Epi_limite_zoneclimatiche(Zona,annoriferimento,Cat);

				// Zones 1 and 6 skip the interpolation in GG: zone 1 takes the upper-bound values
				// and zone 6 the lower-bound ones.
				if (Zona == 1)
				{
					Ep02=EpB;
					Ep09=EpB1;
				}
				else if(Zona==6)
				{
					Ep02=EpA; 
					Ep09=EpA1;
				}
				else
				{
					// Example for 2005, Cat 1, zone 3 (GGP 901, GGO 1400) with GG 1150: EpA 15 and
					// EpB 25 give Ep02 = 15 + 249·10/499 ≈ 19.99, and EpA1 60 and EpB1 85 give
					// Ep09 ≈ 72.48.
					Ep02 = EpA + (GG-GGP) * (EpB - EpA)/(GGO-GGP);
					Ep09 = EpA1 + (GG-GGP) * (EpB1 - EpA1)/(GGO-GGP);
				}

				// GG must fall within the zone's bounds; in zone 6 any GG from 3001 up passes. A
				// GG that does not match the given zone yields 0.
				if (GG >= GGP & (GG<=GGO|(GG>3000 & Zona==6)))
				{
					if(Cat == 1)
					{
						// Linear in SV from Ep02 at 0.2 to Ep09 at 0.9, clamped to that range.
						// Continuing the example, SV 0.55 gives 19.99 + 52.48·0.35/0.7 ≈ 46.23.
						Risultato = (Ep02 + (Ep09-Ep02)*(SV-0.2)/0.7);
						if (Risultato < Ep02)
							Risultato = Ep02;
						if (Risultato > Ep09)
							Risultato = Ep09;
					}
					else 
					{
						Risultato = (Ep02 + (Ep09-Ep02)*(SV-0.2)/0.7);
						if (Risultato < Ep02)
							Risultato = Ep02;
						if (Risultato > Ep09)
							Risultato = Ep09;
					}
				}
				else
				{
					Risultato = 0;
				}
				return Risultato;
			}
			catch(FormatException)
			{
				// Returns the same 0 as an out-of-range GG, so callers cannot tell the two cases
				// apart.
				return 0;
			}
		}

		/// <summary>
		/// Determiniamo l'attributo in ambito Emi limite
		/// </summary>
		/// <param name="zona"></param>
		/// <param name="anno"></param>
		/// <param name="cat"></param>
		private static void Epi_limite_zoneclimatiche(int zona,int anno,int cat)
		{
			// Row 0 holds the SV 0.2 values and row 1 the SV 0.9 values. Zone k spans columns k-1
			// and k, and every read divides the entry by 10.
			double[,] Tabella1 = new double[2,6];
			double[,] Tabella2 = new double[2,6];

			// Years other than 2005, 2008 and 2010, including 2009, leave both tables at zero, so
			// every limit comes out 0.
			switch(anno)
			{
				case(2005):
					Tabella1[0,0] = 0;
					Tabella1[0,1] = 100;
					Tabella1[0,2] = 150;
					Tabella1[0,3] = 250;
					Tabella1[0,4] = 400;
					Tabella1[0,5] = 550;
					Tabella1[1,0] = 0;
					Tabella1[1,1] = 450;
					Tabella1[1,2] = 600;
					Tabella1[1,3] = 850;
					Tabella1[1,4] = 1100;
					Tabella1[1,5] = 1450;
					Tabella2[0,0] = 0;
					Tabella2[0,1] = 25;
					Tabella2[0,2] = 45;
					Tabella2[0,3] = 75;
					Tabella2[0,4] = 120;
					Tabella2[0,5] = 160;
					Tabella2[1,0] = 0;
					Tabella2[1,1] = 110;
					Tabella2[1,2] = 170;
					Tabella2[1,3] = 230;
					Tabella2[1,4] = 300;
					Tabella2[1,5] = 410;
					break;
				case(2008):
					Tabella1[0,0] = 0;
					Tabella1[0,1] = 95;
					Tabella1[0,2] = 140;
					Tabella1[0,3] = 230;
					Tabella1[0,4] = 370;
					Tabella1[0,5] = 520;
					Tabella1[1,0] = 0;
					Tabella1[1,1] = 410;
					Tabella1[1,2] = 550;
					Tabella1[1,3] = 780;
					Tabella1[1,4] = 1000;
					Tabella1[1,5] = 1330;
					Tabella2[0,0] = 0;
					Tabella2[0,1] = 25;
					Tabella2[0,2] = 45;
					Tabella2[0,3] = 65;
					Tabella2[0,4] = 105;
					Tabella2[0,5] = 145;
					Tabella2[1,0] = 0;
					Tabella2[1,1] = 90;
					Tabella2[1,2] = 140;
					Tabella2[1,3] = 200;
					Tabella2[1,4] = 260;
					Tabella2[1,5] = 360;
					break;
				case(2010):
					Tabella1[0,0] = 0;
					Tabella1[0,1] = 85;
					Tabella1[0,2] = 128;
					Tabella1[0,3] = 213;
					Tabella1[0,4] = 340;
					Tabella1[0,5] = 468;
					Tabella1[1,0] = 0;
					Tabella1[1,1] = 360;
					Tabella1[1,2] = 480;
					Tabella1[1,3] = 680;
					Tabella1[1,4] = 880;
					Tabella1[1,5] = 1160;
					Tabella2[0,0] = 0;
					Tabella2[0,1] = 20;
					Tabella2[0,2] = 36;
					Tabella2[0,3] = 60;
					Tabella2[0,4] = 96;
					Tabella2[0,5] = 127;
					Tabella2[1,0] = 0;
					Tabella2[1,1] = 82;
					Tabella2[1,2] = 128;
					Tabella2[1,3] = 173;
					Tabella2[1,4] = 225;
					Tabella2[1,5] = 310;
					break;
				case(2009):
					break;
			}

			//PER ZONA CLIMATICA A
			if (zona == 1)
			{
				// Cat 1 reads Tabella1 and Cat 2 reads Tabella2. Any other Cat leaves the fields
				// as the previous call set them.
				if (cat == 1)
				{
					EpA = Tabella1[0,0];
					EpB = Tabella1[0,1]/10;
					EpA1 = Tabella1[1,0]/10;
					EpB1 = Tabella1[1,1]/10;
				}
				if (cat == 2 )
				{
					EpA = Tabella2[0,0]/10;
					EpB = Tabella2[0,1]/10;
					EpA1 = Tabella2[1,0]/10;
					EpB1 = Tabella2[1,1]/10;
				}
			}

			//PER ZONA CLIMATICA B
			if (zona == 2)
			{
				if (cat == 1)
				{
					EpA = Tabella1[0,1]/10;
					EpB = Tabella1[0,2]/10;
					EpA1 = Tabella1[1,1]/10;
					EpB1 = Tabella1[1,2]/10;
				}
				if (cat == 2)
				{
					EpA = Tabella2[0,1]/10;
					EpB = Tabella2[0,2]/10;
					EpA1 = Tabella2[1,1]/10;
					EpB1 = Tabella2[1,2]/10;
				}
			}

			//PER ZONA CLIMATICA  C
			if (zona == 3)
			{
				if (cat == 1)
				{
					EpA = Tabella1[0,2]/10;
					EpB = Tabella1[0,3]/10;
					EpA1 = Tabella1[1,2]/10;
					EpB1 = Tabella1[1,3]/10;
				}
				if (cat == 2)
				{
					EpA = Tabella2[0,2]/10;
					EpB = Tabella2[0,3]/10;
					EpA1 = Tabella2[1,2]/10;
					EpB1 = Tabella2[1,3]/10;
				}

			}
			//PER ZONA CLIMATICA  D
			if(zona == 4)
			{
				if (cat == 1)
				{
					EpA = Tabella1[0,3]/10;
					EpB = Tabella1[0,4]/10;
					EpA1 = Tabella1[1,3]/10;
					EpB1 = Tabella1[1,4]/10;
				}
				if (cat == 2)
				{
					EpA = Tabella2[0,3]/10;
					EpB = Tabella2[0,4]/10;
					EpA1 = Tabella2[1,3]/10;
					EpB1 = Tabella2[1,4]/10;
				}
			}

			//PER ZONA CLIMATICA  E
			if (zona == 5)
			{
				if (cat == 1)
				{
					EpA = Tabella1[0,4]/10;
					EpB = Tabella1[0,5]/10;
					EpA1 = Tabella1[1,4]/10;
					EpB1 = Tabella1[1,5]/10;
				}
				if(cat == 2)
				{
					EpA = Tabella2[0,4]/10;
					EpB = Tabella2[0,5]/10;
					EpA1 = Tabella2[1,4]/10;
					EpB1 = Tabella2[1,5]/10;
				}
			}
			//PER ZONA CLIMATICA  F
			if(zona == 6)
			{
				// Zone 6 has no upper column, so EpB and EpB1 read column 0. The caller uses only
				// EpA and EpA1 for this zone.
				if (cat == 1)
				{
					EpA = Tabella1[0,5]/10;
					EpB = Tabella1[0,0]/10;
					EpA1 = Tabella1[1,5]/10;
					EpB1 = Tabella1[1,0]/10;
				}
				if (cat == 2)
				{
					EpA = Tabella2[0,5]/10;
					EpB = Tabella2[0,0]/10;
					EpA1 = Tabella2[1,5]/10;
					EpB1 = Tabella2[1,0]/10;
				}
			}
		}
	}
}
