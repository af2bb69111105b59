using System;

namespace FensaLix
{
	/// <summary>
	/// Valore del coefficiente di diffusione del vapore acqueo nell'aria è assunto pari a
	/// 1,53 × 10^-10 m^2/s. - pagina 35 norma uni en iso 13788
	/// </summary>
	public static class Energy_UniEnIso13788
	{
		#region Variabili private
		/// <summary>
		/// Vapour diffusion coefficient of air, 1.53e-10, used in Gvap.
		/// </summary>
		private static double D_aria=1.53 * Math.Pow(10,-10);
		#endregion

		#region Funzioni in ambito per il calcolo igrometrico
		/// <summary>
		/// Determina la pressione del vapore all'esterno Cap.4.2  e Cap. 4.1  Pagina 15 :  Pag 7 UNI EN ISO 13788
		/// per le condizioni di riferimento il tr (temparatura interna) si assume pari a 20 °C.
		///       Parametri di calcolo:       fe umidita relativa esterna
		/// </summary>
		/// <returns></returns>
		public static double Pve(double fe,double psat_e)
		{
			// fe is a fraction 0-1, so the result has the units of psat_e.
			return fe * psat_e;
		}

		/// <summary>
		/// Determina la pressione del vapore all'interno Cap. 4.1  Pagina 3 :  Pag 7 UNI EN ISO 13788
		/// </summary>
		/// <param name="pe">Pressione all'interno del locale</param>
		/// <param name="Dp">Delta di Pressione</param>
		/// <returns></returns>
		public static double Pvi(double pe,double Dp)
		{
			return pe + Dp;
		}

		/// <summary>
		/// Determina il fattore di temperatura usato per le condizioni di riferimento
		/// Pagina 3 Norma UNI EN ISO 13788
		/// Paragrafo 4.1
		/// </summary>
		/// <param name="fsi">fattore di temperatura</param>
		/// <param name="fe">fe umidita  relativa esterna</param>
		/// <param name="fi">fi umidita relativa interna</param>
		/// <returns></returns>
		public static double fRsi(double fsi, double fe, double fi)
		{
			// fe equal to fi divides by zero.
			return (fsi - fe)/(fi-fe);
		}

		/// <summary>
		/// Determina il  fattore di temperatura usato per le condizioni di riferimento per i ponti termici
		/// Pagina 4 Norma UNI EN ISO 13788
		/// Paragrafo 4.1
		/// </summary>
		/// <param name="fsi_min">valore minimo del fattore di temperatura fsi </param>
		/// <param name="fe">fe umidita  relativa esterna</param>
		/// <param name="fi">fi umidita  esterna</param>
		/// <returns></returns>
		public static double fRsi_min(double fsi_min, double fe, double fi)
		{
			return (fsi_min - fe)/(fi-fe);
		}

		/// <summary>
		/// Determina il delta di pressione (Deltap) in funnzione della temperatura interna ed esterna. Pag 7 Norma UNI en ISO 13788
		/// </summary>
		/// <param name="vi">Pressione interna</param>
		/// <param name="ve">Pressione esterna</param>
		/// <returns></returns>
		public static double Dv(double vi, double ve)
		{
			return vi - ve;
		}

		/// <summary>
		/// Determina la resistenza alla diffusione del vapore equivalente per una barriera densa
		/// Pagina 35 Norma UNI EN ISO 13788 anno 2003
		/// Paragrafo 6 punto b)
		///Si determina usando la porosità: fattore di resistenza alla diffusione del vapore deltap
		/// multiplicato per lo spessore d
		/// </summary>
		/// <param name="mi">fattore di resistenza alla diffusione del vapore</param>
		/// <param name="d">spessore dello strato</param>
		/// <returns>Sd</returns>
		public static double Sd(double mi, double d)
		{
			return mi * d;
		}

		/// <summary>
		/// Determina l'umidità relativa massima Appendice A pag. 16  UNI EN ISO 13788
		/// </summary>
		/// <param name="p">Pressione del parametro p</param>
		/// <param name="ps">Pressione di saturazione</param>
		public static double umiditaRelativa(double p,double ps)
		{
			return p/ps;
		}

//Appendice A pag. 9

		/// <summary>
		/// Determina la pressione di saturazione in funzione della temperatura esterna. Pag 10 UNI EN ISO 13788
		/// </summary>
		/// <param name="tA">temperatura esterna</param>
		/// <returns></returns>
		public static double Psat(double tA)
		{
			double risultato = 0;
			// Two Magnus fits: over water at 0 °C and above, over ice below. Both give 610.5 Pa at
			// 0 °C, so the curve is continuous. Example: 20 °C gives about 2337 Pa.
			if(tA>=0)
				risultato = 610.5*Math.Pow(Math.E,(17.269*tA)/(237.3+tA));
			else
				risultato = 610.5*Math.Pow(Math.E,(21.875*tA)/(265.5+tA));
			return risultato;
		}

		/// <summary>
		/// Determina la temperatura per una data pressione di vapor saturo. Pag 11 UNI EN ISO 13788
		/// </summary>
		/// <param name="Psat">Temperatura per la data pr(tA)</param>
		/// <returns></returns>
		public static double TPsat(double Psat)
		{
			double risultato = 0;
			// Inverse of Psat; the 610.5 Pa threshold matches the 0 °C split, so TPsat(Psat(t))
			// returns t on both branches.
			if (Psat>= 610.5)
				risultato = (237.3 * Math.Log(Psat/610.5))/(17.269 - Math.Log(Psat/610.5));
			else
				risultato = (265.5 * Math.Log(Psat/610.5))/(21.875 - Math.Log(Psat/610.5));
			return risultato;
		}

//Appendice A pag. 12
		/// <summary>
		/// difinisce il psat limite bloccando a 80 perchè la norma ammette
		/// una oscillazione della pressione da 0.8 e 1.
		/// </summary>
		/// <param name="pi"></param>
		/// <returns></returns>
		public static double Psat_i_lim(double pi)
		{
			// Dividing by 0.8 gives the saturation pressure at which pi would reach 80 % relative
			// humidity. Example: 1500 Pa gives 1875 Pa.
			return pi/0.8;

		}

		/// <summary>
		/// Determina la Densità del flusso di vapore acqueo Pag 10 UNI EN ISO 13788
		/// </summary>
		/// <param name="mi">mi</param>
		/// <param name="s">spessore dello strato</param>
		/// <param name="Pi">pressione interna</param>
		/// <param name="Pe">pressione esterna</param>
		/// <returns></returns>
		public static double Gvap(double mi, double s, double Pi, double Pe)
		{
			// mi·s is the equivalent air-layer thickness; a zero value divides by zero.
			return (D_aria * (Pi - Pe)/(mi * s));
		}

		/// <summary>
		/// Determina la resistenza Termica normalizzata Pag 8 UNI EN ISO 13788
		/// </summary>
		/// <param name="Rn">resistenza normalizzata</param>
		/// <param name="Rt">Resistenza totale</param>
		/// <param name="Ti">Temperatura interna</param>
		/// <param name="Te">Temperatura esterna</param>
		/// <returns></returns>
		public static double Tn(double Rn, double Rt, double Ti, double Te)
		{
			// Linear temperature at the interface where the cumulative resistance is Rn. Rn=Rt
			// returns Ti and Rn=0 returns Te.
			return Te + (Rn/Rt)*(Ti - Te);
		}

		/// <summary>
		/// Determina la resistenza totale Pagina 19 UNI EN ISO 13788  cap. 4.4  formula (9)
		/// </summary>
		/// <param name="strat"><remarks>Utilizzo UNI EN ISO 6946</remarks> </param>
		/// <param name="tipo">tipologia della resistenza superficiale interna</param>
		public static double Rt(double [,] strat,int tipo )
		{
			double risultato = 0;
			// Layer resistance only; strat rows are thickness and conductivity.
			risultato = Energy_UniEnIso6946.Rtot(strat);
			double Rs1 = 0.04;
			double Rs2;
			switch(tipo)
			{
				case 1:
					Rs2 = 0.13;
					break;
				case 2:
					Rs2 = 0.25;
					break;
				// Unknown types fall back to 0.25, the same as type 2.
				default: // 2 condensa nel punto di vista diretto
					Rs2 = 0.25;
					break;
			}
			// Rs1 0.04 is always added as the other surface resistance.
			risultato = risultato + Rs1 + Rs2;
	
			return risultato;
		}

		#endregion //Fine funzioni in ambito per il calcolo igrometrico

		#region Glaser
		/// <summary>
		/// Verifica se nel paramento opaco serva un intonaco fibroso traspirante per evitare la formazione di condensa. 
		/// Appendice B pagina 18 norma UNI EN ISO 13788
		/// </summary>
		/// <param name="dati">riga 0: [0,0] temperatura interna, [0,1] esterna, [0,2] umidità relativa interna,
		/// [0,3] esterna (0-1); righe 1..n gli strati dall'interno all'esterno: [k,0] spessore, [k,1] conducibilità,
		/// [k,2] mu. In uscita 7 colonne: per lo strato k, sulla sua faccia esterna, [k,3] temperatura, [k,4] pressione
		/// di saturazione, [k,5] pressione di vapore, [k,6] 1 se c'è condensa; [0,6] 1 se condensa uno strato.</param>
		public static void VerificaGlaser(ref double[,] dati)
		{
			int n = dati.GetLength(0) - 1;
			double[,] ris = new double[n + 1, 7];
			for (int i = 0; i <= n; i++)
				for (int j = 0; j < dati.GetLength(1) && j < 7; j++)
					ris[i, j] = dati[i, j];
			// Strati dall'esterno verso l'interno, così i primi n-k sono quelli oltre lo strato k.
			double[,] strat = new double[n, 2];
			double SdTot = 0;
			for (int k = 1; k <= n; k++)
			{
				strat[n - k, 0] = dati[k, 0];
				strat[n - k, 1] = dati[k, 1];
				SdTot += Sd(dati[k, 2], dati[k, 0]);
			}
			double rt = Rt(strat, 1);
			double pe = Pve(dati[0, 3], Psat(dati[0, 1]));
			double pi = Pve(dati[0, 2], Psat(dati[0, 0]));
			double SdEst = 0;
			for (int k = n; k >= 1; k--)
			{
				ris[k, 3] = Tn(0.04 + Energy_UniEnIso6946.Rtot(n - k, strat), rt, dati[0, 0], dati[0, 1]);
				ris[k, 4] = Psat(ris[k, 3]);
				// La pressione di vapore è lineare nello Sd cumulato dall'esterno, come Tn nella resistenza.
				ris[k, 5] = Tn(SdEst, SdTot, pi, pe);
				if (ris[k, 5] > ris[k, 4])
				{
					ris[k, 6] = 1;
					ris[0, 6] = 1;
				}
				SdEst += Sd(dati[k, 2], dati[k, 0]);
			}
			dati = ris;
		}
		#endregion
	}
}
