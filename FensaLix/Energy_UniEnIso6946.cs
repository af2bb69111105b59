namespace FensaLix
{
	/// <summary>
	/// Norma di riferimento art. 6 
	/// </summary>
	/// 
	public static class Energy_UniEnIso6946
	{

		#region UniEN 6946 calcolo trasmittanza di una struttura
       
		/// <summary>
		/// Determina l'inverso di una variabile
		/// </summary>
		/// <param name="Val">Valore oto</param>
		/// <returns></returns>
		public static double Invers(double Val)
		{
			// Val=0 gives infinity rather than an exception.
			return 1/Val;
		}
       		
		/// <summary>
		/// Determina la resistenza totale dello spesore
		/// </summary>
		/// <param name="Spessore">Spessore da casa</param>
		/// <param name="Conducibilita">Conducibilità Termica del materiale</param>
		/// <returns></returns>
		public static double Rtot(double Spessore, double Conducibilita)
		{
			return Spessore/Conducibilita;
		}

		/// <summary>
		/// Determina la resistenza totale dello spessore totale
		/// </summary>
		/// <param name="nstrati">Spessore da casa</param>
		/// <param name="SpesCond">Matrice dimensionale di tipo (i,2) dove i=0 spessore i=1 conducibilità</param>
		/// <returns></returns>
		public static double Rtot(int nstrati, double[,] SpesCond)
		{
			double Rtot = 0;
			for(int i =0; i<nstrati;i++)
			{
				// Sums thickness/conductivity per layer; layers at or beyond nstrati are ignored.
				// A zero conductivity gives infinity.
				Rtot = Rtot + (SpesCond[i,0]/SpesCond[i,1]);
			}
			return Rtot;
		}

		/// <summary>
		/// Determina la resistenza totale dello spessore totale
		/// </summary>
		/// <param name="nstrati">Spessore da casa</param>
		/// <param name="SpesCond">Matrice dimensionale di tipo (i,2) dove i=0 spessore i=1 conducibilità</param>
		/// <param name="Rsi">Resistenza Interna Rsi</param>
		/// <param name="Rse">Resistenza esterna Rse</param>
		/// <returns></returns>
		public static double Rtot(int nstrati, double[,] SpesCond, double Rsi, double Rse)
		{
			double Rtot = 0;
			for(int i =0; i<nstrati;i++)
			{
				Rtot = Rtot + (SpesCond[i,0]/SpesCond[i,1]);
			}
			Rtot = Rtot + Rsi + Rse;
			return Rtot;
		}

		/// <summary>
		/// Determino la Rtot
		/// </summary>
		/// <param name="Rt">Resistenza totale dei materiali</param>
		/// <param name="Rsi">Resistenza Interna Rsi</param>
		/// <param name="Rse">Resistenza esterna Rse</param>
		/// <returns></returns>
		public static double Rtot(double Rt,double Rsi, double Rse)
		{
			return Rsi + Rt + Rse;
		}

		/// <summary>
		/// Determina le resistenze superficiali secondo Pag.8 UNI EN ISO 6946
		/// </summary>
		/// <param name="VersoTipo"></param>
		/// <param name="Rtot"></param>
		/// <returns></returns>
		public static double Rtot(int VersoTipo, double Rtot)
		{
			double Rsi = 0;
			double Rse = 0;
			switch (VersoTipo)
			{
				case 1 :
					// Cases 1-3 use Rsi 0.13, cases 4-6 use 0.17 and cases 7-9 use 0.1. Rse is
					// 0.04, 0 or equal to Rsi.
					Rsi = 0.13;
					Rse = 0.04;
					Rtot = Rtot + Rsi + Rse;
					break;
				case 2: 
					Rsi = 0.13;
					Rse = 0;
					Rtot = Rtot + Rsi + Rse;
					break;
				case 3: 
					Rsi = 0.13;
					Rse = 0.13;
					Rtot = Rtot + Rsi + Rse;
					break;
				case 4: 
					Rsi = 0.17;
					Rse = 0;
					Rtot = Rtot + Rsi + Rse;
					break;
				case 5: 
					Rsi = 0.17;
					Rse = 0.04;
					Rtot = Rtot + Rsi + Rse;
					break;
				case 6: 
					Rsi = 0.17;
					Rse = 0.17;
					Rtot = Rtot + Rsi + Rse;
					break;
				case 7: 
					Rsi = 0.1;
					Rse = 0.04;
					Rtot = Rtot + Rsi + Rse;
					break;
				case 8: 
					Rsi = 0.1;
					Rse = 0;
					Rtot = Rtot + Rsi + Rse;
					break;
				case 9: 
					Rsi = 0.1;
					Rse = 0.1;
					Rtot = Rtot + Rsi + Rse;
					break;
				default:
					// An unknown VersoTipo returns 0, not the input Rtot.
					Rtot = 0;
					break;
			}
			return Rtot;
		}

		/// <summary>
		/// Determina la resistenza totale dello spessore totale
		/// </summary>
		/// <param name="SpesCond">Matrice dimensionale di tipo (i,2) dove i=0 spessore i=1 conducibilità</param>
		/// <returns></returns>
		public static double Rtot(double[,] SpesCond)
		{
			// Uses every row of the array, unlike the nstrati overloads.
			int n = SpesCond.GetLength(0);
			int i;
			double Rtot = 0;
			for(i =0; i<n;i++)
			{
				Rtot = Rtot + (SpesCond[i,0]/SpesCond[i,1]);
			}
			return Rtot;
		}

		/// <summary>Determina il coefficiente di attenuazione A
		/// Cap.10.2 Pagina 21
		/// </summary>
		/// <param name="conducibilita"></param>
		/// <param name="rho"></param>
		/// <param name="Cp"></param>
		/// <returns></returns>
		public static double  a(double conducibilita, double rho, double Cp)
		{
			// Thermal diffusivity λ/(ρ·c).
			return conducibilita/(rho*Cp);
		}

		/// <summary>Determina l'effusività E
		/// Cap.10.2 Pagina 21
		/// </summary>
		/// <param name="conducibilita"></param>
		/// <param name="rho"></param>
		/// <param name="Cp"></param>
		/// <returns></returns>
		public static double  e(double conducibilita, double rho, double Cp)
		{
			// Effusivity sqrt(λ·ρ·c).
			return System.Math.Sqrt(conducibilita*rho*Cp);
		}
		/// <summary>
		/// Determina la conduttanza di una stratigrafia mono spessore. La norma acondotta un metodo grossolano per la considerazione
		/// dei ponti termici.
		/// Pagina 21 Paragrafo 12
		/// </summary>
		/// <param name="s">Spessore</param>
		/// <param name="conducibilità">Conducibilità espressa in W/mK</param>
		/// <returns></returns>
		public static double Conduttanza(double s,double conducibilità)
		{
			// Example: 0.3 m at 0.9 W/mK gives R≈0.333 and conductance 3.0.
			return (1/Rtot(s,conducibilità));
		}

		/// <summary>
		/// Determina la conduttanza di una stratigrafia mono spessore. La norma acondotta un metodo grossolano per la considerazione
		/// dei ponti termici.
		/// Pagina 21 Paragrafo 12
		/// </summary>
		/// <param name="SpesCond">Matrice dimensionale di tipo (i,2) dove i=0 spessore i=1 conducibilità</param>
		/// <returns></returns>
		public static double Conduttanza(double[,] SpesCond)
		{
			// Surface resistances are not included, so this is layer conductance only.
			return(1/Rtot(SpesCond));
		}

		/// <summary>
		/// Determina la conducibilità termica equivalente nel caso di spessore unitario. In W/(m · K)
		/// Pagina 18 in funzione Appendice B
		/// </summary>
		/// <param name="s">Spessore dello strato d</param>
		/// <param name="conduttanza">conduttanza calcolata 1/Rt</param>
		/// <returns></returns>
		public static double ConducibilitaEq(double s,double conduttanza)
		{
			// Example: s=0.3 with conductance 3.0 gives back 0.9 W/mK.
			return (s*conduttanza);
		}


		#endregion

	}
}
