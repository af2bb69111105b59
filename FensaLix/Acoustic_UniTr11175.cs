using System;
namespace FensaLix
{ 
	 
/// <summary>
/// Descrizione di riepilogo per Acoustic_UniTr11175.
/// </summary>
public class Acoustic_UniTr11175
{
	public Acoustic_UniTr11175()
	{
	}
	#region R1w Isolamento acustico
	 /// <summary>
	 /// Determina l'isolamento aereo normalizzato
	 /// </summary>
	public static class R1w
	{

		/// <summary>
		/// Determina il parametro Mij Pagina 11 cap. 3.1.3
		/// </summary>
		/// <param name="mpi">media geometrica delle masse superficiali m1 e m2</param>
		/// <param name="mi">massa superficiale dell'elemento </param>
		/// <returns></returns>
		private static double Mij(double mpi, double mi)
		{
			// Log ratio of the two surface masses; equal masses give 0, so every formula below
			// reduces to its constant term. mi must be non-zero and the ratio positive, or the
			// result is infinite or NaN.
			return Math.Log10(mpi/mi);
		}
		/// <summary>
		/// Determina il parametro intermedio calcolato Kij  Pagina 11 cap. 3.1.3
		/// </summary>
		/// <returns></returns>
		public static double parametroKij (int tipo, double mpi, double mi,double Si, double Sj, double lij)
		{
			/*TIPI
			 * 1 Trasmissione flanking Tipo A   h=1   j=2
			 * 2 Trasmissione flanking Tipo B   h=2   j=1
			 * 3 Diretta
			 * 4 Interna
			 * 5 Si esclude
			 * 6 Si esclude
			 * 7 Trasmissione flanking Tipo A   h=1   j=2 + 12  Giunto a croce
			 * 8 Trasmissione flanking Tipo B   h=2   j=1 Giunto a croce
			 * 9 Diretta      + 6  Giunto a croce
			 * 10 Interna     - 3  Giunto a croce
			 * 11 Si esclude
			 * 12 Trasmissione flanking per i giunti a T pag.20
			 * 13 Trasmissione flanking Tipo A pag.20   h=1   j=2
			 * 14 Trasmissione flanking Tipo B pag.20   h=2   j=1
			 * 15 Trasmissione flanking Tipo A pag.20   h=1   j=2
			 * 16 Trasmissione flanking Tipo B pag.20   h=2   j=1
			 * 
			*/
			double risultato=0;
			// Floor value for Kij, 10·log10(lij·(1/Si + 1/Sj)); any formula result at or below it
			// is replaced by it. Example: lij=4, Si=Sj=10 gives 10·log10(0.8) ≈ -0.97.
			double Drif = 10*Math.Log10(lij*((1/Si)+(1/Sj)));
			//tipo 1 Trasmissione flanking Tipo A   h=1   j=2

			if (tipo == 1)
				risultato = 8 + 17 * Mij(mpi,mi) + 5 * Math.Pow(Mij(mpi,mi),2);
			//tipo 2 Trasmissione flanking Tipo B   h=2   j=1
			if (tipo == 2)
				risultato = 8 + 5 * Math.Pow(Mij(mpi,mi),2);
			//tipo 3 Diretta
			if (tipo == 3)
				risultato = 5 + 14 * Mij(mpi,mi) + 5 * Math.Pow(Mij(mpi,mi),2);
			//tipo 4 Interna
			if (tipo == 4)
				risultato = 5 + 5 * Math.Pow(Mij(mpi, mi), 2);
			//tipo 5 Si esclude
			if (tipo == 5)
				risultato = 5 + 10 * Mij(mpi,mi);
			//tipo 6 Si esclude
			if (tipo == 6)
				risultato = 5 + 10 *System.Math.Abs(Mij(mpi, mi));
			//tipo 7 Trasmissione flanking Tipo A   h=1   j=2
			if (tipo == 7)
				risultato = 5 + 14 * Mij(mpi,mi) + 5 * Math.Pow(Mij(mpi,mi),2) + 12;
			//tipo 8 Trasmissione flanking Tipo B   h=2   j=1
			if (tipo == 8)
				risultato =  3 + 14 * Mij(mpi,mi) + 5 * Math.Pow(Mij(mpi,mi),2);
			//tipo 9 Diretta      + 6  Giunto a croce
			if (tipo == 9)
				risultato = 5 + 5 * Math.Pow(Mij(mpi, mi), 2) + 6;
			//tipo 10 Interna     - 3  Giunto a croce
			if (tipo == 10)
				risultato = 15 * Math.Abs(Mij(mpi, mi)) - 3;
			//tipo 11 Si esclude
			if (tipo == 11)
				risultato = 5 * Math.Pow(Mij(mpi, mi), 2) - 5; 
			//tipo 12 Trasmissione flanking per i giunti a T pag.20
			if (tipo == 12)
				risultato = 10 + 20 * Mij(mpi, mi);
			//tipo 13 Trasmissione flanking Tipo A pag.20   h=1   j=2
			if (tipo == 13)
				risultato = 3 + 14 * Mij(mpi,mi) + 5 * Math.Pow(Mij(mpi,mi),2);
			//tipo 14 Trasmissione flanking Tipo B pag.20   h=2   j=1
			if (tipo == 14)
				risultato = 10 + 10 *System.Math.Abs(Mij(mpi, mi));
			//tipo 15 Trasmissione flanking Tipo A pag.20   h=1   j=2
			if (tipo == 15)
				risultato = 10 + 20 * Mij(mpi, mi);
			//tipo 16 Trasmissione flanking Tipo B pag.20   h=2   j=1
			if (tipo == 16)
				risultato = 10 + 10 *System.Math.Abs(Mij(mpi, mi));
			// Applied after the type formula, so every type, including an unknown tipo that leaves
			// risultato at 0, returns at least Drif.
			if (risultato <= Drif)
				risultato = Drif;
			
			// Rounded to two decimals; callers sum these values inside logarithms, so the rounding
			// carries into R'w.
			return Math.Round(risultato,2);
		}

		/// <param name="tipo">Tipologia delle pareti in opera</param>
		/// <param name="md">Massa superficiale Pagina 1 cap. 3.1.4</param>
		/// <param name="ms">Massa superficiale dell'elemento di separazione Pagina 1 cap. 3.1.4</param>
		/// <param name="mr">Massa superficiale dell'elemento ricevente Pagina 1 cap. 3.1.4</param>
		/// <param name="lij">Lunghezza comune separazione cap. Pagina 1 cap. 3.1.3</param>
		/// <param name="Sd">Area dell'elemento divisorio  Pagina 1 cap. 3.1.3</param>
		/// <param name="Ss">Area dell'elemento flanking  Pagina 1 cap. 3.1.3</param>
		/// <param name="Sr">Area dell'elemento ricevente Pagina 1 cap. 3.1.3</param>
		/// <param name="Ff">parametro intermedio calcolato della trasmissione laterale Kij  Pagina 1 cap. 3.1.3</param>
		/// <param name="Fd">parametro intermedio calcolato della trasmissione laterale Kij  Pagina 1 cap. 3.1.3</param>
		/// <param name="Df">parametro intermedio calcolato della trasmissione laterale Kij  Pagina 1 cap. 3.1.3</param>
		/// <returns></returns>
		public static double Kij(double md,double ms,double mr,double lij,double Sd,double Ss,double Sr,ref double Ff, ref double Fd, ref double Df,int tipo)
		{
			//tipo 1 Trasmissione flanking Tipo A   h=1   j=2
			if (tipo==1)
			{
				// Types 1 and 2 pair each other: Ff always uses the type-1 formula and Fd the
				// type-2 formula, with the mass arguments swapped between the two calls.
				Ff = parametroKij(tipo, md, ms, Ss, Sr, lij);
				Fd = parametroKij(tipo + 1, ms, md, Ss, Sd, lij);
				// Df is always set equal to Fd, so the two flanking paths get the same Kij.
				Df = Fd;
			}
			//tipo 2 Trasmissione flanking Tipo B   h=2   j=1
			if (tipo==2)
			{
				Ff = parametroKij(tipo - 1, md, ms, Ss, Sr, lij);
				Fd = parametroKij(tipo, ms, md, Ss, Sd, lij);
				Df = Fd;
			}
			//tipo 3 Diretta
			if (tipo==3)
			{
				Ff = parametroKij(tipo, md, ms, Ss, Sr, lij);
				Fd = parametroKij(tipo, ms, md, Ss, Sd, lij);
				Df = Fd;
			}
			//tipo 4 Interna
			if (tipo==4)
			{
				// Type 4 takes Ff from the type-3 formula and Fd from its own type-4 formula.
				Ff = parametroKij(tipo - 1, md, ms, Ss, Sr, lij);
				Fd = parametroKij(tipo, ms, md, Ss, Sd, lij);
				Df = Fd;
			}
			// For a tipo other than 1-4 nothing is assigned, so Ff, Fd and Df keep whatever the
			// caller passed in by ref; in R1W that is the previous loop iteration's values.
			return Ff;
		}

		/// <summary>
		/// Leggo l'isolamento delle pareti
		/// </summary>
		/// <param name="m">Massa superficiale dell'elemento</param>
		/// <param name="formula">formula di calcolo</param>
		/// <returns>Rw isolamento acustico</returns>  
		public static double Rw(double m, int formula)
		{
			double Risultato = 0;
			switch(formula)
			{
				case 1:
					// Formula 1 is the plain mass law, 20·log10(m); m=100 gives 40.
					Risultato = 20* Math.Log10(m);
					break;
				case 2:
					// Formulas 2 and 3 differ only by the 2 dB offset; m=300 gives 37.5·2.477-42 ≈
					// 50.9 with formula 2.
					Risultato = 37.5 * Math.Log10(m) - 42;
					break;
				case 3:   
					Risultato = 37.5 * Math.Log10(m) - 44;
					break;
				case 4: // Lastra Cartongesso 
					Risultato = 20*Math.Log10(m) - 2;
					break;
				default:
					// An unknown formula gives Rw=0, which then enters the path sum as a fully
					// transmitting element.
					Risultato = 0;
					break;
			}
			return Risultato;

		}


		/// <summary>
		/// Determina il parametro Rij  Pagina 11 cap. 3.1.3
		/// </summary>
		/// <param name="Ri_w">Isolamento acustico a vibrazione trasmissione flanking Pag.11 cap.3.1.3 </param>
		/// <param name="Rj_w">Isolamento acustico a vibrazione trasmissione flanking Pag.11 cap.3.1.3 </param>
		/// <param name="DRij_w">Differenza di livello trasmissione flanking Pag.11 cap.3.1.3</param>
		/// <param name="Kij">trasmissione laterale</param>
		/// <param name="Sd">area (Sij=Sd) Pag. 11 cap. 3.1.3</param>
		/// <param name="lij">lunghezza di accoppiamento Pag. 11 cap. 3.1.3</param>
		/// <returns></returns>
		private static double  Rij_w(double Ri_w,double Rj_w,double DRij_w,double Kij,double Sd,double lij)
		{
			// Mean of the two Rw values plus level difference, Kij and the area term
			// 10·log10(Sd/lij). Example: Sd=10, lij=4 adds about 3.98.
			return (Ri_w + Rj_w)/2 + DRij_w + Kij + 10*Math.Log10(Sd/lij);
		}


		/// <summary>
		/// Determina l'isolamento acustico al rumore aereo Cap. 3.1.3
		/// </summary>
		/// <param name="n">n numero pareti di accoppiamento</param>
		/// <param name="tipo">determina il modello essendo una tipologia: flanking,diretta o interna</param>
		/// <param name="str">matrice dati della tipologia: area , isolamento delle pareti di separazione</param>
		/// <param name="lij">lunghezze di accoppiamento fra le pareti i,j</param>
		/// <param name="formulaRw">formula utilizzata per l'isolamneto alle vibrazioni</param>
		/// <returns>r1w isolamento aereo normalizzato</returns>
		public static double R1W(int n, int[] tipo,double[,] str,double[] lij, int formulaRw)
		{
			double r1w=0;
			int i;
			double Ff=0,Fd=0,Df=0;
			// str layout: row 0 is the separating element, rows 1..n the elements on one side and
			// rows n+1..2n the matching elements on the other side; column 0 is area, column 1
			// surface mass.
			int n1 = n*2+1;

			// Three paths per junction (Ff, Fd, Df) plus the direct path; index 0 is left unused
			// in karray.
			double[] karray = new double[n*3+1];
			double[,] rw = new double[n1,2];
			double[,] r1ijw = new double[n*3+1,8];
			//determino Kij
			for (i=0;i<n;i++)
			{
				// Kij is called with row 0 as md, row i+1 as ms and row i+1+n as mr, so str must
				// have at least 2n+1 rows and lij at least n entries.
				Kij(str[0,1],str[i+1,1],str[i+1+n,1],lij[i],str[0,0],str[i+1,0],str[i+1+n,0],ref Ff,ref Fd,ref Df,tipo[i]);
				karray[i * 3 + 1] = Ff; // Diretta
				karray[i * 3 + 2] = Fd; // Flanking
				karray[i * 3 + 3] = Df; // Interna
			}
			//determino Rw
			for (i=0;i<n1;i++) 
			{
				rw[i,0] = Rw(str[i,1],formulaRw);
				//Le matrici D ancora non sono utilizzate e sono a 0.
				rw[i,1] = 0;
			}
																				
			// Row 0 of the path matrix holds only the direct transmission, the Rw of the
			// separating element.
			r1ijw[0,7]=rw[0,0];//SLAB RW
			//MATRICE 3n+1 × 8	Rw del tipo 1 flanking
			for (i = 1;i <= n;i++)
			{

				// Rows 1..n hold the Ff paths, n+1..2n the Fd paths and 2n+1..3n the Df paths;
				// column 0 is Ri, 1 is Rj, 4 is DRij and 5 is Kij.
				r1ijw[i,0] = rw[i,0];
				r1ijw[n + i,0] = rw[i,0];
				r1ijw[2 * n + i,0] = rw[0,0];//SLAB RW

				r1ijw[i,1] = rw[n+i,0];	
				r1ijw[n + i,1] = rw[0,0];//SLAB RW
				r1ijw[2 * n + i,1] = rw[n+i,0];	

				r1ijw[i,2] = rw[i,1];  //Dij ancora non considerato. 
				r1ijw[n + i,2] = rw[i,1];
				r1ijw[2 * n + i,2] = rw[0,1];

				r1ijw[i,3] = rw[n+i,1]; //Dij ancora non considerato.
				r1ijw[n + i,3] = rw[0,1];//SLAB RW
				r1ijw[2 * n + i,3] = rw[n+i,1]; //Dij ancora non considerato.

				// Column 4 is passed to Rij_w as DRij, so every Ff path gets a fixed 2 dB; the Fd
				// and Df rows keep 0 there.
				r1ijw[i,4] = 2; // lowf=2;  Formula tipo A flanking (diretta) Tipo parete	
				r1ijw[i,5] = karray[3*(i-1)+1];

				r1ijw[n + i,5] = karray[3*(i-1)+2];
				r1ijw[2 * n + i,5] = karray[3*(i-1)+3];

				r1ijw[i,6] = 4; // SOLO PER GIUNTI INCROCIATI 
				// Column 7 holds each path's Rij; the final sum reads only this column.
				r1ijw[i,7] = Rij_w(r1ijw[i,0],r1ijw[i,1],r1ijw[i,4],r1ijw[i,5],str[0,0],lij[i-1]);

				r1ijw[n + i,7] = Rij_w(r1ijw[n + i,0],r1ijw[n + i,1],r1ijw[n + i,4],r1ijw[n + i,5],str[0,0],lij[i-1]);
				r1ijw[2 * n + i,7] = Rij_w(r1ijw[2 * n + i,0],r1ijw[2 * n + i,1],r1ijw[2 * n+ i,4],r1ijw[2 * n + i,5],str[0,0],lij[i-1]);

						
			}

			//Determino r1w
			for (i=0;i < (n*3+1);i++)
			{
				// Energy sum of the transmission coefficients 10^(-R/10). Example: two paths of 50
				// dB give 2e-5 and -10·log10 ≈ 47.0.
				r1w=r1w + Math.Pow(10,-r1ijw[i,7]/10);
			}
			// An all-zero sum would make this infinite; it cannot happen since every path adds a
			// positive term.
			r1w = -10*Math.Log10(r1w);
			return r1w;
		}

		/// <summary>
		/// Determina l'isolamento acustico al rumore aereo Cap. 3.1.3
		/// </summary>
		/// <param name="tipo">determina il modello essendo una tipologia: flanking,diretta o interna</param>
		/// <param name="Rw">Potere fonoisolante</param>
		/// <param name="str">matrice dati della tipologia: area , isolamento delle pareti di separazione</param>
		/// <param name="lij">lunghezze di accoppiamento fra le pareti i,j</param>
		/// <returns></returns>
		public static double R1W(int[] tipo,double[] Rw,double[,] str,double[] lij)
		{
			double r1w=0;
			// Here n comes from the tipo array length, and Rw must supply at least 2n+1 values
			// already in dB, in the same row order as str.
			int i,n = tipo.GetLength(0);
			double Ff=0,Fd=0,Df=0;
			int n1 = n*2+1;

			double[] karray = new double[n*3+1];
			double[,] rw = new double[n1,2];
			double[,] r1ijw = new double[n*3+1,8];
			//determino Kij
			for (i=0;i<n;i++)
			{
				Kij(str[0,1],str[i+1,1],str[i+1+n,1],lij[i],str[0,0],str[i+1,0],str[i+1+n,0],ref Ff,ref Fd,ref Df,tipo[i]);
				karray[i * 3 + 1] = Ff; // Diretta
				karray[i * 3 + 2] = Fd; // Flanking
				karray[i * 3 + 3] = Df; // Interna
			}
			//determino Rw
			for (i=0;i<n1;i++) 
			{
				rw[i,0] = Rw[i];
				//Le matrici D ancora non sono utilizzate e sono a 0.
				rw[i,1] = 0;
			}
																				
			r1ijw[0,7]=rw[0,0];//SLAB RW
			//MATRICE 3n+1 × 8	Rw del tipo 1 flanking
			for (i = 1;i <= n;i++)
			{

				r1ijw[i,0] = rw[i,0];
				r1ijw[n + i,0] = rw[i,0];
				r1ijw[2 * n + i,0] = rw[0,0];//SLAB RW

				r1ijw[i,1] = rw[n+i,0];	
				r1ijw[n + i,1] = rw[0,0];//SLAB RW
				r1ijw[2 * n + i,1] = rw[n+i,0];	

				r1ijw[i,2] = rw[i,1];  //Dij ancora non considerato. 
				r1ijw[n + i,2] = rw[i,1];
				r1ijw[2 * n + i,2] = rw[0,1];

				r1ijw[i,3] = rw[n+i,1]; //Dij ancora non considerato.
				r1ijw[n + i,3] = rw[0,1];//SLAB RW
				r1ijw[2 * n + i,3] = rw[n+i,1]; //Dij ancora non considerato.

				r1ijw[i,4] = 2; // lowf=2;  Formula tipo A flanking (diretta) Tipo parete	
				r1ijw[i,5] = karray[3*(i-1)+1];

				r1ijw[n + i,5] = karray[3*(i-1)+2];
				r1ijw[2 * n + i,5] = karray[3*(i-1)+3];

				r1ijw[i,6] = 4; // SOLO PER GIUNTI INCROCIATI 
				r1ijw[i,7] = Rij_w(r1ijw[i,0],r1ijw[i,1],r1ijw[i,4],r1ijw[i,5],str[0,0],lij[i-1]);

				r1ijw[n + i,7] = Rij_w(r1ijw[n + i,0],r1ijw[n + i,1],r1ijw[n + i,4],r1ijw[n + i,5],str[0,0],lij[i-1]);
				r1ijw[2 * n + i,7] = Rij_w(r1ijw[2 * n + i,0],r1ijw[2 * n + i,1],r1ijw[2 * n+ i,4],r1ijw[2 * n + i,5],str[0,0],lij[i-1]);

						
			}

			//Determino r1w
			for (i=0;i < (n*3+1);i++)
			{
				r1w=r1w + Math.Pow(10,-r1ijw[i,7]/10);
			}
			r1w = -10*Math.Log10(r1w);
			return r1w;
		}
	}
        #endregion
	 #region L1_nw calpestio
	 /// <summary>
	 /// Determina l'isolamento al rumore da calpestio
	 /// </summary>
	public static class L1_nw
	{

		/// <summary>
		/// Determina l'isolamento
		/// </summary>
		/// <param name="Lnweq">Livello di pressione sonora della macchina normalizzata Pag.14 cap.3.1.6</param>
		/// <param name="DLw">Attenuazione pavimento dovuta ai rivestimenti Pag.14 cap.3.1.6</param>
		/// <param name="K">corrisposto per trasmissione laterale secondo la norma UNI EN ISO 12354 </param>
		/// <returns></returns>
		public static double L1nw(double Lnweq,double DLw,double K)
		{
			// Impact level: equivalent floor level minus covering reduction plus flanking
			// correction K.
			return Lnweq - DLw + K;
		}



		/// <summary>
		/// Determina il livello di pressione sonora della macchina normalizzata usata per i rilievi 
		/// delle prestazioni di isolamento acustico dal rumore da calpestio ed espresso come do da:
		/// </summary>
		/// <param name="formula">Formuila</param>
		/// <param name="m1">Massa superficiale</param>
		/// <returns>lnweq Livello di pressione sonora della macchina normalizzata Pag.14 cap.3.1.6</returns>
		public static double Lnweq(int formula, double m1)
		{
			double Risultato = 0;
			double  m1o = 1;
			switch(formula)
			{
				case 1:
					// m1o=1 only normalises the unit. Formula 1 with m1=400 gives 164-35·2.602 ≈
					// 72.9.
					Risultato = 164 - 35*Math.Log10(m1/m1o);
					break;
				case 2:
					Risultato = 160 - 30*Math.Log10(m1/m1o);
					break;
				default:
					// An unknown formula returns 0.
					Risultato = 0;
					break;
			}
			return Risultato;
		}
		/// <summary>
		/// Determina l'attenuazione del livello di pressione dovuta se presente il rivestimento
		/// poggiato sul massetto o piastrellata
		/// </summary>
		/// <param name="TipoMassetto">Tipologia di massetto considerata</param>
		/// <param name="s1">rigidità unitaria del campione di prova</param>
		/// <param name="m1s">rigidità unitaria della soletta</param>
		/// <returns>DLw</returns>
		public static double DLw(int TipoMassetto, double s1, double m1s)
		{
			double Risultato=0;
			double m=500;
			// Resonance frequency of the floating floor, 160·sqrt(s1/m1s). Example: s1=20, m1s=80
			// gives fh=80.
			double fh = 160* Math.Sqrt(s1 / m1s);

			switch(TipoMassetto)
			{
				case 1:
					// With m=500 and fh=80, type 1 gives 30·log10(6.25)+3 ≈ 26.9. fh above 500
					// makes the result negative.
					Risultato = 30* Math.Log10(m/fh) + 3;
					break;
				case 2:
					Risultato = 40*Math.Log10(m/fh) - 3;
					break;
				default:
					Risultato = 0;
					break;
			}
			return Risultato;
		}

		/// <summary>
		/// Determina dalla tabella 1 pag.38  la rigidità limite s' espressa in MN/mc dipendente dalla
		/// massa superficiale (m's) e dalla massa superficiale dello strato resiliente (m')
		/// </summary>
		/// <param name="ms">Massa superficiale priva dello strato di malta</param>
		/// <param name="mmp">Massa superficiale dello strato resiliente</param>
		/// <returns>Rigidità</returns>
		public static double K(double ms, double mmp)
		{
			
			// TABELLA 1 DELLA RIGIDITÀ s' IN MN/m3, IN FUNZIONE DELLA MASSA SUPERFICIALE DELLA SOLETTA E DELLA MASSA SUPERFICIALE
			//DELLO STRATO RESILIENTE
			double [][] TabellaRigidità = new double[14][];
			// Row 0 holds the column headers (resilient layer mass) and column 0 the row headers
			// (slab mass); the values start at [1][1].
			TabellaRigidità[0] = new double[10]{0,100, 150, 200, 250,300, 350, 400,450, 500};
			TabellaRigidità[1]= new double[10]{100,1,0,0,0,0,0,0,0,0};
			TabellaRigidità[2]= new double[10]{150,1,1,0,0,0,0,0,0,0};
			TabellaRigidità[3]= new double[10]{200,2,1,1,0,0,0,0,0,0};
			TabellaRigidità[4]= new double[10]{250,2,1,1,1,0,0,0,0,0};
			TabellaRigidità[5]= new double[10]{300,3,2,1,1,1,0,0,0,0};
			TabellaRigidità[6]= new double[10]{350,3,2,1,1,1,1,0,0,0};
			TabellaRigidità[7]= new double[10]{400,4,2,2,1,1,1,1,0,0};
			TabellaRigidità[8]= new double[10]{450,4,3,2,2,1,1,1,1,1};
			TabellaRigidità[9]= new double[10]{500,4,3,2,2,1,1,1,1,1};
			TabellaRigidità[10]= new double[10]{600,5,4,3,2,2,1,1,1,1};
			TabellaRigidità[11]= new double[10]{700,5,4,3,3,2,2,1,1,1};
			TabellaRigidità[12]= new double[10]{800,6,4,4,3,2,2,2,1,1};
			TabellaRigidità[13]= new double[10]{900,6,5,4,3,3,2,2,2,2};
			double[][] TR = TabellaRigidità;
			int i,j;
			i = 0;
			j = 0;
			
			
			// The outer loop stops at the first row whose header exceeds ms. ms at or beyond 900
			// stops at the last row, and mmp at or beyond 500 at the last column.
			for (i=0;i < TR.Length-1 && TR[i][0] <= ms;i++)
			{
				// j is searched again on every outer pass; only the final search is used.
				for (j=0;j < TR[0].Length-1 && TR[0][j] <= mmp;j++) {}
			}

			// The result is the row and column just above ms and mmp, or the last ones beyond the
			// table; ms below 100 stops at row 0 and returns a header value.
			return TR[i][j];
		}

		/// <summary>
		/// Valore normalizzato dell'isolamento acustico
		/// </summary>
		/// <param name="L1nw">isolamento</param>
		/// <param name="V">volume dell'ambiente ricevente</param>
		/// <returns>L1'nTw</returns>
		public static double L1nTw(double L1nw,double V)
		{
			// Normalised to a 30 m³ reference volume; V=60 lowers the level by about 3.01.
			return L1nw - 10*Math.Log10(V/30);
		}
	}

		#endregion

	#region D2m_nTw tipo facciata
	public static class D2mnTw 
	{
		/// <summary>
		/// Determina l'isolamento di facciate
		/// </summary>
		/// <param name="R1w">Isolamento acustico</param>
		/// <param name="delta_L">Differenza di livello dovuta alla forma della facciata</param>
		/// <param name="V">Volume dell'ambiente ricevente</param>
		/// <param name="Stot">Area totale della facciata</param>
		/// <returns></returns>
		public static double D2m_nTw(double R1w, double delta_L, double V, double Stot)
		{
			double comprt = 0.5;  //0.5 m3 è il volume minimo dello scatalo sonoro
			// comprt is 0.5, so the divisor is 3·Stot. Example: V=60, Stot=10 adds 10·log10(2) ≈
			// 3.01.
			return R1w + delta_L + 10* Math.Log10(V/(6*comprt*Stot));
		}

		/// <summary>
		/// Determina l'isolamento eseguo media in quanto prodotto scalare n X n.
		/// </summary>
		/// <param name="n_sup">numero pareti di separazione Pagina 5 cap. 3.2.3</param>
		/// <param name="Si">Area parete generica di separazione cap. Pagina 5 cap. 3.2.3</param>
		/// <param name="Ri">Potere fonoisolante parete Pagina 5 cap. 3.2.3</param>
		/// <param name="n_pelemt">Numeri dei scambi</param>
		/// <param name="Dnei">Isolamento acustico degli elementi  pagina 5 cap 3.2.3</param>
		/// <returns></returns>
		public static double R1w(int n_sup,double[] Si,double[] Ri,int n_pelemt,double[] Dnei)
		{
			int i;
			double S_to = 0;
			// A0=10 m² is the reference absorption area for the small elements Dn,e.
			double A0 = 10;                 // Area di assorbimento di riferimento
			double DL2 = 2;

			//Determino S totale
			for (i = 0; i < n_sup; i++)
			{
				S_to = S_to + Si[i];
			}
			//Determino R1,w 
			double rw_p = 0;
			for (i = 0; i < n_sup; i++)
			{
				// Wall transmission weighted by area fraction; S_to must be non-zero.
				rw_p = rw_p + (Si[i]/S_to)*Math.Pow(10,+(-Ri[i]/10));
			}
			double rw_pE = 0;

			for (i = 0; i < n_pelemt; i++)
			{
				rw_pE = rw_pE + (A0/S_to)*Math.Pow(10,-(Dnei[i]/10));
			}
			
			// The small elements add to the same energy sum, then a fixed DL2 of 2 dB is
			// subtracted.
			return -10*Math.Log10((rw_p+rw_pE))-DL2;
		}

	}
	#endregion 
}
}
