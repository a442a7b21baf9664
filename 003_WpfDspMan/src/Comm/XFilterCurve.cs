 /*
  * Computes the magnitude in dB and the phase in degrees of a chain of parametric EQ bands and
  * high/low-pass filters, at pixel points spaced on a log frequency axis from 10 Hz toward 22000
  * Hz. The public FilterCurve and FilterPhaseCurve copy Peq and Phl entries into the local Eqs and
  * Hlps structs. They then run PeqCurve and HlpCurve, or their phase twins, over one shared double
  * array that starts flat. Coefficient builders fill sections of five values: three numerator
  * terms, then two denominator terms with the leading 1 implied. The evaluators multiply power
  * ratios or add phase angles per section, so the order of the filters does not change the result.
  */
 using WpfDspMan.Views.Equalizer; 
using System.Windows;
using System;

namespace WpfDspMan.Comm {
    /// <summary>
    /// Local copy of one parametric EQ band as the curve code reads it; Type selects a case in
    /// DAPBiquad, and any nonzero Bypass leaves the band out of both curves.
    /// </summary>
    public struct Eqs
    {
        public uint Fc;
        public float Gain;
        public float Q;
        public byte Type;
        public byte Bypass;
        /// <summary>
        /// Called as peqs[i].Copy, which fills the array element in place because an element of a
        /// struct array is a variable, not a copy.
        /// </summary>
        public void Copy(Peq e)
        {
            Fc = e.Fc; Gain = e.Gain; Q = e.Q; Type = e.Type; Bypass = e.Bypass;
        }
    }
    /// <summary>
    /// Local copy of one high/low-pass filter; Type 0 and 1 pick the HPF and LPF branches, Slope
    /// 0–15 picks the order and design, and nonzero Bypass skips it.
    /// </summary>
    public struct Hlps
    {
        public uint Fc;
        public byte Type;
        public byte Slope;
        public byte Bypass;
        public void Copy(Phl e)
        {
            Fc = e.Fc;
            Slope = e.Slope;
            Type = e.Type;
            Bypass = e.Bypass;
        }
    }

    public static class XFilterCurve
    {
        /// <summary>
        /// Log10 bounds of the plotted band, 1 for 10 Hz and about 4.342 for 22000 Hz; every
        /// evaluator spaces its pixel points evenly between them.
        /// </summary>
        public static readonly double CurveDotStart = Math.Log10(10.0);
        public static readonly double CurveDotEnd = Math.Log10(22000);

        public const double PI = 3.141592653589793;
        public const int PEQ_TYPE_PEQ = 0;		// PEAKING
        public const int PEQ_TYPE_LOWSLV = 1;		// LOW SHELVING
        public const int PEQ_TYPE_HOWSLV = 2;		// HIGH SHELVING
        public const int PEQ_TYPE_ALLPASS = 3;		// All Pass

        /// <summary>
        /// Hlps.Type values; HlpCurve and HlpPhaseCurve compare against the literals 0 and 1 rather
        /// than these names.
        /// </summary>
        public const int HLP_TYPE_H = 0;		// HPF
        public const int HLP_TYPE_L = 1;		// LPF
        /// <summary>
        /// Hlps.Slope values as switched on in HlpCurve: 0–5 and 6–11 each step through orders 1,
        /// 2, 3, 4, 6, 8 with sel 0 and sel 1, and 12–15 use the DAPLinkwitz builders at orders 2,
        /// 4, 6, 8.
        /// </summary>
        public const int BW_06 = 0;
        public const int BW_12 = 1;
        public const int BW_18 = 2;
        public const int BW_24 = 3;
        public const int BW_36 = 4;
        public const int BW_48 = 5;
        public const int BL_06 = 6;
        public const int BL_12 = 7;
        public const int BL_18 = 8;
        public const int BL_24 = 9;
        public const int BL_36 = 10;
        public const int BL_48 = 11;
        public const int LK_12 = 12;
        public const int LK_24 = 13;
        public const int LK_36 = 14;
        public const int LK_48 = 15;
        /// <summary>
        /// Sample rate used by the HPF/LPF builders; DAPBiquad and every evaluator write the
        /// literal 48000 instead, so the two must change together.
        /// </summary>
        private const int FS = 48000;

        /// <summary>
        /// hzOut must already hold at least pixel elements, since it is written in place and not
        /// reallocated; a null peq or hlp array throws on its Length.
        /// </summary>
        public static void FilterCurve(Peq[] peq, Phl[] hlp, ref float[] hzOut, int pixel)
        {
            Eqs[] peqs = new Eqs[peq.Length];
            Hlps[] hlps = new Hlps[hlp.Length];
            for (int i = 0; i < peqs.Length; ++i)
            {
                peqs[i].Copy(peq[i]);
            }
            for (int i = 0; i < hlps.Length; ++i)
            {
                hlps[i].Copy(hlp[i]);
            }
            FilterCurve(peqs, hlps, ref hzOut, pixel);
        }
        /// <summary>
        /// Starts every point at a power ratio of 1 (0 dB), lets each stage multiply its own
        /// squared magnitude in, then converts with 10·log10, which equals 20·log10 of the
        /// magnitude; a point left at 4 becomes about 6.02 dB.
        /// </summary>
        private static void FilterCurve(Eqs[] peq, Hlps[] hlp, ref float[] hzOut, int pixel )
		{
			double [] Hz = new double[pixel];
			
			for(int i=0; i< pixel; ++i)
			{
                Hz[i] = 1.0f;
			}
			PeqCurve(peq, ref Hz, pixel );
			HlpCurve(hlp, ref Hz, pixel );

			for(int i=0; i<pixel; i++)
			{
				// An exact zero, or a NaN (which fails the > test), is written as 0 dB instead of
				// going through Log10.
				if( Hz[i] > 0 )
				{
					hzOut[i] = (float)(10 * Math.Log10(Hz[i]));
				}
				else
				{
					hzOut[i] = 0;
				}
			}
		}
        /// <summary>
        /// Same copy step as FilterCurve, but the output is the summed phase in degrees at each
        /// point.
        /// </summary>
        public static void FilterPhaseCurve(Peq[] peq, Phl[] hlp, ref float[] hzOut, int pixel)
        {
            Eqs[] peqs = new Eqs[peq.Length];
            Hlps[] hlps = new Hlps[hlp.Length];
            for (int i = 0; i < peqs.Length; ++i)
            {
                peqs[i].Copy(peq[i]);
            }
            for (int i = 0; i < hlps.Length; ++i)
            {
                hlps[i].Copy(hlp[i]);
            }
            FilterPhaseCurve(peqs, hlps, ref hzOut, pixel);
        }
        /// <summary>
        /// Section phases are summed without wrapping, so a point can leave the ±180° range; four
        /// sections at −100° each give −400°.
        /// </summary>
        private static void FilterPhaseCurve(Eqs[] peq, Hlps[] hlp, ref float[] hzOut, int pixel )
		{
            double[] Hz = new double[pixel];
			
			// Phases add up from 0 degrees, so a flat response shows 0.
			for(int i=0; i< pixel; ++i)
			{
                Hz[i] = 0.0f;
			}
			PeqPhaseCurve(peq, ref Hz, pixel );
			HlpPhaseCurve(hlp, ref Hz, pixel );

			for(int i=0; i<pixel; i++)
			{
					hzOut[i] = (float)(Hz[i]);
			}
		}

        /// <summary>
        /// Multiplies Hz[i] by each active band's |N|²/|D|² at every pixel frequency. The coef
        /// array is reused across bands, so a band whose Type matches no DAPBiquad case is drawn
        /// with the previous band's coefficients, with entries 3 and 4 sign-flipped.
        /// </summary>
        private static void PeqCurve(Eqs[] peq, ref double[] Hz, int pixel )
		{
			int i, j;
			double[] coef = new double[5];		
			double A0, A1, A2, nm0, nm1;
			double B0, B1, B2, dnm0, dnm1;
			double w, w_cos, w_cos2, w_sin, w_sin2;
			double resp;

			for(j=0; j<peq.Length; j++)
			{
				if( peq[j].Bypass == 0 )
				{
					// Fills coef with b0, b1, b2, a1 and a2 already divided by a0, which is why B0
					// is fixed at 1 below.
					DAPBiquad(peq[j].Fc, peq[j].Gain, peq[j].Q, peq[j].Type, ref coef );
					
					A0   = coef[0];
					A1   = coef[1];
					A2   = coef[2];
					B0   = 1.0;
					B1   = coef[3];
					B2   = coef[4];

					for(i=0; i<pixel; i++)
					{
                        // Log-spaced frequency in Hz: i=0 gives 10 Hz, and with pixel=100, i=50
                        // gives 10^(1+0.5·3.342) ≈ 469 Hz; the last point stops one step short of
                        // 22000 Hz because the divisor is pixel, not pixel−1.
                        resp = Math.Pow(10, (double)(i) * (CurveDotEnd - CurveDotStart) / pixel + CurveDotStart);
						// Angular frequency in radians per sample, running from 0 to π as the
						// frequency goes from 0 to 24000 Hz.
						w = (2.0f * PI) * resp / 48000;
						w_cos	= Math.Cos(w);
						w_sin	= Math.Sin(w);
						w_cos2	= Math.Cos(2.0f * w);
						w_sin2	= Math.Sin(2.0f * w);

						// Real and imaginary parts of A0 + A1·e^(−jw) + A2·e^(−j2w) and of the
						// matching denominator; their squared moduli give the power ratio.
						nm0 = A0 + A1 * w_cos + A2 * w_cos2;
						nm1 = -A1 * w_sin - A2 * w_sin2;
						dnm0 = B0 + B1 * w_cos + B2 * w_cos2;
						dnm1 = -B1 * w_sin - B2 * w_sin2;

						// Multiplying power ratios equals adding the bands' dB gains, so the order
						// of the bands has no effect.
						Hz[i] *= (nm0 * nm0 + nm1 * nm1) / (dnm0 * dnm0 + dnm1 * dnm1);
					}
				}
			}
		}
        /// <summary>
        /// Adds each active band's phase in degrees into Hz[i], using the same coefficients and
        /// frequency grid as PeqCurve.
        /// </summary>
        private static void PeqPhaseCurve(Eqs[] peq, ref double[] Hz, int pixel )
		{
			int i, j;
			double[] coef = new double[5];		
			double A0, A1, A2, nm0, nm1;
			double B0, B1, B2, dnm0, dnm1;
			double w, w_cos, w_cos2, w_sin, w_sin2;
			double resp;

			for(j=0; j<peq.Length; j++)
			{
				if( peq[j].Bypass == 0 )
				{
					DAPBiquad(peq[j].Fc, peq[j].Gain, peq[j].Q, peq[j].Type,  ref coef );
					
					A0   = coef[0];
					A1   = coef[1];
					A2   = coef[2];
					B0   = 1.0;
					B1   = coef[3];
					B2   = coef[4];

					for(i=0; i<pixel; i++)
					{
                        resp = Math.Pow(10, (double)(i) * (CurveDotEnd - CurveDotStart) / pixel + CurveDotStart);
						w = (2.0f * PI) * resp / 48000;
						w_cos	= Math.Cos(w);
						w_sin	= Math.Sin(w);
						w_cos2	= Math.Cos(2.0f * w);
						w_sin2	= Math.Sin(2.0f * w);

						nm0 = A0 + A1 * w_cos + A2 * w_cos2;
						nm1 = -A1 * w_sin - A2 * w_sin2;
						dnm0 = B0 + B1 * w_cos + B2 * w_cos2;
						dnm1 = -B1 * w_sin - B2 * w_sin2;
						
						double nm_r, nm_i, resp1;
						// N·conj(D) has the angle arg N − arg D, so one Atan2 gives the band's
						// phase without dividing by D; each band adds a value in −180..180.
						nm_r = dnm0 * nm0 + dnm1 * nm1;
						nm_i = dnm0 * nm1 - dnm1 * nm0;
						resp1 = Math.Atan2(nm_i, nm_r) * 180 / PI;

						Hz[i] += resp1;

					}
				}
			}
		}
        /// <summary>
        /// Builds one normalized biquad for a PEQ band at 48000 Hz. V is the square root of the
        /// linear gain, so 6 dB gives V = 10^(6/40) ≈ 1.41; alpha sets the bandwidth from q, and q
        /// = 0 divides by zero. Each case divides by its own a0 term so callers can use B0 = 1.
        /// </summary>
        private static void DAPBiquad(double fc, double gain, double q, byte type,  ref double[] coef)
		{
			double V = Math.Pow(10, (double)(gain) / 40.0);
			double w = (2.0 * PI * fc) / 48000;
			double alpha = Math.Sin(w) / (2.0 * q);
			double cosw, A, A2, V2, AV, AoV;

			switch(type)
			{
				// Peaking: alpha is multiplied by V in the numerator and divided by V in the
				// denominator, so at fc the power gain is V² and at DC b0+b1+b2 equals 1+a1+a2,
				// giving unity.
				case PEQ_TYPE_PEQ:
				{
					cosw = Math.Cos(w);
					A = alpha * V;
					A2 = alpha / V;

					coef[0] = (1.0 + A) / (1.0 + A2);
					coef[1] = (-2.0 * cosw) / (1.0 + A2);
					coef[2] = (1.0 - A) / (1.0 + A2);
					coef[3] = (2.0 * cosw) / (1.0 + A2);
					coef[4] = -(1.0 - A2) / (1.0 + A2);
					break;
				}
				// Low shelf: AoV and A hold the same value (V−1)·cos w, and all five terms share
				// the divisor V+1+A+AV.
				case PEQ_TYPE_LOWSLV:
				{
					cosw = Math.Cos(w);
					V2 = Math.Sqrt(V); 
					AV = 2.0 * V2 * alpha;
					AoV = (V-1.0)*cosw;
					A = (V-1.0) * cosw;
					A2 = (V+1.0) * cosw;

					coef[0] = V * (V+1.0 - AoV + AV) / (V + 1.0 + A + AV);
					coef[1] = 2.0 * V * (V-1.0 - A2) / (V + 1.0 + A + AV);
					coef[2] = V * (V+1.0 - AoV - AV) / (V + 1.0 + A + AV);
					coef[3] = 2.0 * (V-1.0 + A2) / (V + 1.0 + A + AV);
					coef[4] = -(V + 1.0 + AoV - AV ) / (V + 1.0 + A + AV );

					break;
				}
				// High shelf: same build as the low shelf with the signs of A and A2 swapped,
				// normalized by V+1−A+AV.
				case PEQ_TYPE_HOWSLV:
				{
					cosw = Math.Cos(w);
					V2 = Math.Sqrt(V); 
					AV = 2.0 * V2 * alpha;
					A = (V-1.0) * cosw;
					A2 = (V+1.0) * cosw;
	
					coef[0] = V * (V+1.0 + A + AV) / (V + 1.0 - A + AV);
					coef[1] = -2.0 * V * (V-1.0 + A2) / (V + 1.0 - A + AV);
					coef[2] = V * (V+1.0 + A - AV) / (V + 1.0 - A + AV);
					coef[3] = -2.0 * (V-1.0 - A2) / (V + 1.0 - A + AV);
					coef[4] = -(V + 1.0 - A - AV ) / (V + 1.0 - A + AV );

					break;
				}
				// All-pass: the numerator is the denominator in reverse order, so |H| is 1 at
				// every frequency and only the phase moves; gain is not used here.
				case PEQ_TYPE_ALLPASS:
				{
					cosw = Math.Cos(w);
					A = 1.0 + alpha;
					coef[0] = (1.0 - alpha) / A;
					coef[1] = -2.0 * cosw / A;
					coef[2] = (1.0 + alpha) / A;
					coef[3] = 2.0 * cosw / A;
					coef[4] = -(1.0 - alpha) / A;

					break;
				}
			}
			// The cases store the denominator terms with the opposite sign; flipping them yields
			// a1 and a2 in the 1 + a1·z⁻¹ + a2·z⁻² form that the evaluators read. For a type
			// outside 0–3 the switch writes nothing, and only this flip touches coef's earlier
			// contents.
			coef[3] = -coef[3];
			coef[4] = -coef[4];
		}

        /// <summary>
        /// Multiplies in |H|² for every active HPF/LPF. Each filter is built into HLP_coef as
        /// CoefNum sections of five values at offsets 0, 5, 10 and 15, and every section is applied
        /// over all pixels in turn.
        /// </summary>
        private static void HlpCurve(Hlps[] hlp, ref double[] Hz, int pixel )
		{
			// CoefNum and HLP_coef carry over between loop passes, so a filter whose Type or Slope
			// matches no case reuses the previous filter's sections, or adds none if it comes
			// first.
			int i, j, CoefNum=0;
			double A0, A1, A2, nm0, nm1;
			double B0, B1, B2, dnm0, dnm1;
			double w, w_cos, w_cos2, w_sin, w_sin2;
			double resp;

			double[]   HLP_coef = new double[20];

			for(i=0; i<hlp.Length; i++)
			{
				if( hlp[i].Bypass == 0 )
				{
					if(hlp[i].Type == 0)
					{
						switch(hlp[i].Slope)
						{
							// CoefNum is how many sections the builder writes: orders 1 and 2 give
							// one, 3 and 4 give two, 6 gives three, 8 gives four; order 3 is a
							// second-order section followed by a first-order one.
							case 0 : DAPBesAndButHPF(1, hlp[i].Fc, ref HLP_coef, 0);	CoefNum = 1; break;
							case 1 : DAPBesAndButHPF(2, hlp[i].Fc, ref HLP_coef, 0);	CoefNum = 1; break;
							case 2 : DAPBesAndButHPF(3, hlp[i].Fc, ref HLP_coef, 0);	CoefNum = 2; break;
							case 3 : DAPBesAndButHPF(4, hlp[i].Fc, ref HLP_coef, 0);	CoefNum = 2; break;
							case 4 : DAPBesAndButHPF(6, hlp[i].Fc, ref HLP_coef, 0);	CoefNum = 3; break;
							case 5 : DAPBesAndButHPF(8, hlp[i].Fc, ref HLP_coef, 0);	CoefNum = 4; break;
							case 6 : DAPBesAndButHPF(1, hlp[i].Fc, ref HLP_coef, 1);	CoefNum = 1; break;
							case 7 : DAPBesAndButHPF(2, hlp[i].Fc, ref HLP_coef, 1);	CoefNum = 1; break;
							case 8 : DAPBesAndButHPF(3, hlp[i].Fc, ref HLP_coef, 1);	CoefNum = 2; break;
							case 9 : DAPBesAndButHPF(4, hlp[i].Fc, ref HLP_coef, 1);	CoefNum = 2; break;
							case 10 : DAPBesAndButHPF(6, hlp[i].Fc, ref HLP_coef, 1);	CoefNum = 3; break;
							case 11 : DAPBesAndButHPF(8, hlp[i].Fc, ref HLP_coef, 1);	CoefNum = 4; break;
							// The DAPLinkwitz builders write two sections even at order 2 by
							// duplicating one first-order section.
							case 12 : DAPLinkwitzHPF(2, hlp[i].Fc, ref HLP_coef);	CoefNum = 2; break;
							case 13 : DAPLinkwitzHPF(4, hlp[i].Fc, ref HLP_coef);	CoefNum = 2; break;
							case 14 : DAPLinkwitzHPF(6, hlp[i].Fc, ref HLP_coef);	CoefNum = 3; break;
							case 15 : DAPLinkwitzHPF(8, hlp[i].Fc, ref HLP_coef);	CoefNum = 4; break;
						}
					}

					if(hlp[i].Type == 1)
					{
						switch(hlp[i].Slope)
						{
							case 0 : DAPBesAndButLPF(1, hlp[i].Fc, ref HLP_coef, 0);	CoefNum = 1; break;
							case 1 : DAPBesAndButLPF(2, hlp[i].Fc, ref HLP_coef, 0);	CoefNum = 1; break;
							case 2 : DAPBesAndButLPF(3, hlp[i].Fc, ref HLP_coef, 0);	CoefNum = 2; break;
							case 3 : DAPBesAndButLPF(4, hlp[i].Fc, ref HLP_coef, 0);	CoefNum = 2; break;
							case 4 : DAPBesAndButLPF(6, hlp[i].Fc, ref HLP_coef, 0);	CoefNum = 3; break;
							case 5 : DAPBesAndButLPF(8, hlp[i].Fc, ref HLP_coef, 0);	CoefNum = 4; break;
							case 6 : DAPBesAndButLPF(1, hlp[i].Fc, ref HLP_coef, 1);	CoefNum = 1; break;
							case 7 : DAPBesAndButLPF(2, hlp[i].Fc, ref HLP_coef, 1);	CoefNum = 1; break;
							case 8 : DAPBesAndButLPF(3, hlp[i].Fc, ref HLP_coef, 1);	CoefNum = 2; break;
							case 9 : DAPBesAndButLPF(4, hlp[i].Fc, ref HLP_coef, 1);	CoefNum = 2; break;
							case 10 : DAPBesAndButLPF(6, hlp[i].Fc, ref HLP_coef, 1);	CoefNum = 3; break;
							case 11 : DAPBesAndButLPF(8, hlp[i].Fc, ref HLP_coef, 1);	CoefNum = 4; break;
							case 12 : DAPLinkwitzLPF(2, hlp[i].Fc, ref HLP_coef);	CoefNum = 2; break;
							case 13 : DAPLinkwitzLPF(4, hlp[i].Fc, ref HLP_coef);	CoefNum = 2; break;
							case 14 : DAPLinkwitzLPF(6, hlp[i].Fc, ref HLP_coef);	CoefNum = 3; break;
							case 15 : DAPLinkwitzLPF(8, hlp[i].Fc, ref HLP_coef);	CoefNum = 4; break;
						}
					}

					// Sections multiply in like separate biquads, so an order-8 filter costs four
					// full passes over the pixels.
					for(j=0; j< CoefNum; j++)
					{
						A0   = HLP_coef[j*5]; 
						A1   = HLP_coef[j*5+1];
						A2   = HLP_coef[j*5+2];
						B0   = 1.0;
						B1   = HLP_coef[j*5+3];
						B2   = HLP_coef[j*5+4];

						for(int n=0; n<pixel; n++)
						{
                            resp = Math.Pow(10, (double)(n) * (CurveDotEnd - CurveDotStart) / pixel + CurveDotStart);
							w = (2.0f * PI) * resp / 48000;
							w_cos	= Math.Cos(w);
							w_sin	= Math.Sin(w);
							w_cos2	= Math.Cos(2.0f * w);
							w_sin2	= Math.Sin(2.0f * w);

							nm0 = A0 + A1 * w_cos + A2 * w_cos2;
							nm1 = -A1 * w_sin - A2 * w_sin2;
							dnm0 = B0 + B1 * w_cos + B2 * w_cos2;
							dnm1 = -B1 * w_sin - B2 * w_sin2;
						
							Hz[n] *= (nm0 * nm0 + nm1 * nm1) / (dnm0 * dnm0 + dnm1 * dnm1);
						}
					}
				}
			}
		}

        /// <summary>
        /// Phase twin of HlpCurve with the same section selection and carry-over of CoefNum, adding
        /// each section's angle in degrees.
        /// </summary>
        private static void HlpPhaseCurve(Hlps[] hlp, ref double[] Hz, int pixel )
		{
			int i, j, CoefNum=0;
			double A0, A1, A2, nm0, nm1;
			double B0, B1, B2, dnm0, dnm1;
			double w, w_cos, w_cos2, w_sin, w_sin2;
			double resp;

			double[]   HLP_coef = new double[20];

			for(i=0; i<hlp.Length; i++)
			{
                Hlps hlps = hlp[i];
                if (hlps.Bypass == 0)
                {
                    if (hlps.Type == 0)
                    {
                        switch (hlps.Slope)
                        {
                            case 0: DAPBesAndButHPF(1, hlp[i].Fc, ref HLP_coef, 0); CoefNum = 1; break;
                            case 1: DAPBesAndButHPF(2, hlp[i].Fc, ref HLP_coef, 0); CoefNum = 1; break;
                            case 2: DAPBesAndButHPF(3, hlp[i].Fc, ref HLP_coef, 0); CoefNum = 2; break;
                            case 3: DAPBesAndButHPF(4, hlp[i].Fc, ref HLP_coef, 0); CoefNum = 2; break;
                            case 4: DAPBesAndButHPF(6, hlp[i].Fc, ref HLP_coef, 0); CoefNum = 3; break;
                            case 5: DAPBesAndButHPF(8, hlp[i].Fc, ref HLP_coef, 0); CoefNum = 4; break;
                            case 6: DAPBesAndButHPF(1, hlp[i].Fc, ref HLP_coef, 1); CoefNum = 1; break;
                            case 7: DAPBesAndButHPF(2, hlp[i].Fc, ref HLP_coef, 1); CoefNum = 1; break;
                            case 8: DAPBesAndButHPF(3, hlp[i].Fc, ref HLP_coef, 1); CoefNum = 2; break;
                            case 9: DAPBesAndButHPF(4, hlp[i].Fc, ref HLP_coef, 1); CoefNum = 2; break;
                            case 10: DAPBesAndButHPF(6, hlp[i].Fc, ref HLP_coef, 1); CoefNum = 3; break;
                            case 11: DAPBesAndButHPF(8, hlp[i].Fc, ref HLP_coef, 1); CoefNum = 4; break;
                            case 12: DAPLinkwitzHPF(2, hlp[i].Fc, ref HLP_coef); CoefNum = 2; break;
                            case 13: DAPLinkwitzHPF(4, hlp[i].Fc, ref HLP_coef); CoefNum = 2; break;
                            case 14: DAPLinkwitzHPF(6, hlp[i].Fc, ref HLP_coef); CoefNum = 3; break;
                            case 15: DAPLinkwitzHPF(8, hlp[i].Fc, ref HLP_coef); CoefNum = 4; break;
                        }
                    }

                    if (hlp[i].Type == 1)
                    {
                        switch (hlp[i].Slope)
                        {
                            case 0: DAPBesAndButLPF(1, hlp[i].Fc, ref HLP_coef, 0); CoefNum = 1; break;
                            case 1: DAPBesAndButLPF(2, hlp[i].Fc, ref HLP_coef, 0); CoefNum = 1; break;
                            case 2: DAPBesAndButLPF(3, hlp[i].Fc, ref HLP_coef, 0); CoefNum = 2; break;
                            case 3: DAPBesAndButLPF(4, hlp[i].Fc, ref HLP_coef, 0); CoefNum = 2; break;
                            case 4: DAPBesAndButLPF(6, hlp[i].Fc, ref HLP_coef, 0); CoefNum = 3; break;
                            case 5: DAPBesAndButLPF(8, hlp[i].Fc, ref HLP_coef, 0); CoefNum = 4; break;
                            case 6: DAPBesAndButLPF(1, hlp[i].Fc, ref HLP_coef, 1); CoefNum = 1; break;
                            case 7: DAPBesAndButLPF(2, hlp[i].Fc, ref HLP_coef, 1); CoefNum = 1; break;
                            case 8: DAPBesAndButLPF(3, hlp[i].Fc, ref HLP_coef, 1); CoefNum = 2; break;
                            case 9: DAPBesAndButLPF(4, hlp[i].Fc, ref HLP_coef, 1); CoefNum = 2; break;
                            case 10: DAPBesAndButLPF(6, hlp[i].Fc, ref HLP_coef, 1); CoefNum = 3; break;
                            case 11: DAPBesAndButLPF(8, hlp[i].Fc, ref HLP_coef, 1); CoefNum = 4; break;
                            case 12: DAPLinkwitzLPF(2, hlp[i].Fc, ref HLP_coef); CoefNum = 2; break;
                            case 13: DAPLinkwitzLPF(4, hlp[i].Fc, ref HLP_coef); CoefNum = 2; break;
                            case 14: DAPLinkwitzLPF(6, hlp[i].Fc, ref HLP_coef); CoefNum = 3; break;
                            case 15: DAPLinkwitzLPF(8, hlp[i].Fc, ref HLP_coef); CoefNum = 4; break;
                        }
                    }

                    for (j = 0; j < CoefNum; j++)
                    {
                        A0 = HLP_coef[j * 5];
                        A1 = HLP_coef[j * 5 + 1];
                        A2 = HLP_coef[j * 5 + 2];
                        B0 = 1.0;
                        B1 = HLP_coef[j * 5 + 3];
                        B2 = HLP_coef[j * 5 + 4];

                        for (int n = 0; n < pixel; n++)
                        {
                            resp = Math.Pow(10, (double)(n) * (CurveDotEnd - CurveDotStart) / pixel + CurveDotStart);
                            w = (2.0f * PI) * resp / 48000;
                            w = (2.0f * PI) * resp / 48000;
                            w_cos = Math.Cos(w);
                            w_sin = Math.Sin(w);
                            w_cos2 = Math.Cos(2.0f * w);
                            w_sin2 = Math.Sin(2.0f * w);

                            nm0 = A0 + A1 * w_cos + A2 * w_cos2;
                            nm1 = -A1 * w_sin - A2 * w_sin2;
                            dnm0 = B0 + B1 * w_cos + B2 * w_cos2;
                            dnm1 = -B1 * w_sin - B2 * w_sin2;

                            double nm_r, nm_i, resp1;
                            // Same N·conj(D) angle as in PeqPhaseCurve.
                            nm_r = dnm0 * nm0 + dnm1 * nm1;
                            nm_i = dnm0 * nm1 - dnm1 * nm0;
                            resp1 = Math.Atan2(nm_i, nm_r) * 180 / PI;

                            Hz[n] += resp1;
                        }
                    }
                }
			}
		}

		/// <summary>
		/// First-order bilinear low-pass with its analog pole at p·oc: b0 = b1 = p·oc/(2+p·oc), b2
		/// = 0, and a1 = (p·oc−2)/(2+p·oc) after the flip. With oc = 1 and p = 1, b0 = b1 = 1/3 and
		/// a1 = −1/3, so the DC gain is (2/3)/(2/3) = 1.
		/// </summary>
		private static void GeneralLPF1stOrder(double oc, double p,   ref double[] coef, int index)
		{
			double coefOC   = p * oc;
			double coefOC2	= 2 + coefOC;

			coef[index+0] = coefOC / coefOC2;
			coef[index+1] = coef[index+0];
			coef[index+2] = 0;
			coef[index+3] = -(coefOC - 2) / coefOC2;
			coef[index+4] = 0;

			// Same sign flip as in DAPBiquad, so every builder hands the evaluators denominators
			// of the form 1 + a1·z⁻¹ + a2·z⁻².
			coef[index+3] = -coef[index+3];
			coef[index+4] = -coef[index+4];
		}

        /// <summary>
        /// Bilinear transform of oc²/(s² + p·oc·s + oc²) with s = 2(1−z⁻¹)/(1+z⁻¹): p sets the
        /// section's damping, and the numerator oc²/D·(1, 2, 1) gives unity gain at DC. index is
        /// the section's start offset in coef.
        /// </summary>
        internal static void GeneralLPF2ndOrder(double oc, double p,   ref double[] coef, int index)
        {
			double coefOCsq      = oc * oc;
			double coefOC1sqrt2poc  =  2 * p * oc;
			double coefOC2      = 4 + coefOC1sqrt2poc + coefOCsq;

			coef[index+0] = coefOCsq / coefOC2;
			coef[index+1] = 2 * coef[index+0];
			coef[index+2] = coef[index+0];
			coef[index+3] = -2 * (coefOCsq - 4) / coefOC2;
			coef[index+4] = -(4 - coefOC1sqrt2poc + coefOCsq) / coefOC2;

			coef[index+3] = -coef[index+3];
			coef[index+4] = -coef[index+4];
		}

		/// <summary>
		/// First-order high-pass section: b1 = −b0 puts a zero at DC, so the response is 0 at 0 Hz;
		/// c1 stands where the low-pass form uses 2, giving a1 = (c1 − p·oc)/(c1 + p·oc) after the
		/// flip.
		/// </summary>
		private static void GeneralHPF1stOrder(double oc, double c1, double p,   ref double[] coef, int index)
		{
			double coefOC      = p * oc;
			double coefOC2  = c1 + coefOC;

			coef[index+0] = coefOC / coefOC2;
			coef[index+1] = -coef[index+0];
			coef[index+2] = 0;
			coef[index+3] = (coefOC - c1) / coefOC2;
			coef[index+4] = 0;

			coef[index+3] = -coef[index+3];
			coef[index+4] = -coef[index+4];
		}

		/// <summary>
		/// Second-order high-pass section: the numerator oc²/D·(1, −2, 1) has a double zero at DC,
		/// with c1² and c1·p·oc in the denominator where the low-pass form uses 4 and 2·p·oc.
		/// </summary>
		private static void GeneralHPF2ndOrder(double oc, double c1, double p,   ref double[] coef, int index)
		{
			double coefOCsq      = oc * oc;
			double coefCdiv1sq  = c1 * c1;
			double coefOC1sqrt2poc  =  c1 * p * oc;
			double coefOC2      = coefCdiv1sq + coefOC1sqrt2poc + coefOCsq;

			coef[index+0] = coefOCsq / coefOC2;
			coef[index+1] = -2 * coef[index+0];
			coef[index+2] = coef[index+0];
			coef[index+3] = 2 * (coefOCsq - coefCdiv1sq) / coefOC2;
			coef[index+4] = -(coefCdiv1sq - coefOC1sqrt2poc + coefOCsq) / coefOC2;

			coef[index+3] = -coef[index+3];
			coef[index+4] = -coef[index+4];
		}

        /// <summary>
        /// Fills coef with one to four cascaded sections; sel picks one of two sets of per-section
        /// p values, and orders other than 1, 2, 3, 4, 6 and 8 write nothing. 2·tan(theta) is the
        /// cutoff pre-warped for the bilinear transform with the sample period taken as 1, so fc =
        /// 1000 gives theta ≈ 0.0654 and 2·tan(theta) ≈ 0.131.
        /// </summary>
        internal static void DAPBesAndButLPF(byte order, double fc,   ref double[] coef, byte sel)
        {
			double coefOC, theta;
			double []poc = new double[4];

			coefOC	= 2.0 * PI * fc / FS;
			theta	= coefOC / 2;

			switch (order)
			{
				case 1:
					GeneralLPF1stOrder(2.0 * Math .Tan(theta), 1.0,   ref coef, 0);
					break;

				case 2:
					if(sel==0)
					{
						poc[0] = 1.41421356237309;
					}
					else
					{
						poc[0] = 1.73205080756888;
					}
					
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[0],   ref coef, 0);
					break;

				case 3:
					if(sel==0)
					{
						poc[0] = 1.0;
						poc[1] = 1.0;
					}
					else
					{
						poc[0] = 1.49128077169616;
						poc[1] = 0.94160002653321;
					}
				
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[0],   ref coef, 0);
					// The odd order ends with a first-order section at offset 5, which is why
					// HlpCurve sets CoefNum to 2 for order 3.
					GeneralLPF1stOrder(2.0 * Math .Tan(theta), poc[1],   ref coef, 5);
					break;

				case 4:
					if(sel==0)
					{
						poc[0] = 0.76536686473018;
						poc[1] = 1.84775906502257;
					}
					else
					{
						poc[0] = 1.31442234334377;
						poc[1] = 1.80951759357649;
					}
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[0],   ref coef, 0);
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[1],   ref coef, 5);
					break;

				case 6:
					if(sel==0)
					{
						poc[0] = 0.51763809020504;
						poc[1] = 1.41421356237309;
						poc[2] = 1.93185165257814;
					}
					else
					{
						poc[0] = 1.81878136609445;
						poc[1] = 1.59930837166566;
						poc[2] = 1.07710536333862;
					}
				
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[0],   ref coef, 0);
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[1],   ref coef, 5);
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[2],   ref coef, 10);
					break;

				case 8:
					if(sel==0)
					{
						poc[0] = 0.39018064403226;
						poc[1] = 1.11114046603920;
						poc[2] = 1.66293922460509;
						poc[3] = 1.96157056080646;
					}
					else
					{
						poc[0] = 1.81936630933058;
						poc[1] = 1.69465016047187;
						poc[2] = 1.42227636169708;
						poc[3] = 0.92434808250642;
					}
				
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[0],   ref coef, 0);
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[1],   ref coef, 5);
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[2],   ref coef, 10);
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[3],   ref coef, 15);
					break;
			}
		}

        /// <summary>
        /// High-pass twin of DAPBesAndButLPF with the same orders, sel choices and section offsets;
        /// each section also gets c1 = 2·tan²(theta), so fc = 1000 gives c1 ≈ 0.0086.
        /// </summary>
        internal static void DAPBesAndButHPF(byte order, double fc,   ref double[] coef, byte sel)
        {
			double coefOC, theta, coefStanceConst;
			double []poc = new double[4];

			coefOC	= 2.0 * PI * fc / FS;
			theta	= coefOC / 2;
			coefStanceConst 	= 2.0 * Math .Tan(theta) * Math .Tan(theta);

			switch (order)
			{
				case 1:
					GeneralHPF1stOrder(2.0 * Math .Tan(theta), coefStanceConst, 1.0,   ref coef, 0);
					break;

				case 2:
					if(sel==0)
					{
						poc[0] = 1.41421356237309;
					}
					else
					{
						poc[0] = 1.73205080756888;
					}
				
					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[0],   ref coef, 0);
					break;

				case 3:
					if(sel==0)
					{
						poc[0] = 1.0;
						poc[1] = 1.0;
					}
					else
					{
						poc[0] = 1.49128077169616;
						poc[1] = 0.94160002653321;
					}
				
					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[0],   ref coef, 0);
					GeneralHPF1stOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[1],   ref coef, 5);
					break;

				case 4:
					if(sel==0)
					{
						poc[0] = 0.76536686473018;
						poc[1] = 1.84775906502257;
					}
					else
					{
						poc[0] = 1.31442234334377;
						poc[1] = 1.80951759357649;
					}

					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[0],   ref coef, 0);
					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[1],   ref coef, 5);
					break;

				case 6:
					if(sel==0)
					{
						poc[0] = 0.51763809020504;
						poc[1] = 1.41421356237309;
						poc[2] = 1.93185165257814;
					}
					else
					{
						poc[0] = 1.81878136609445;
						poc[1] = 1.59930837166566;
						poc[2] = 1.07710536333862;
					}
				
					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[0],   ref coef, 0);
					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[1],   ref coef, 5);
					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[2],   ref coef, 10);
					break;

				case 8:
					if(sel==0)
					{
						poc[0] = 0.39018064403226;
						poc[1] = 1.11114046603920;
						poc[2] = 1.66293922460509;
						poc[3] = 1.96157056080646;
					}
					else
					{
						poc[0] = 1.81936630933058;
						poc[1] = 1.69465016047187;
						poc[2] = 1.42227636169708;
						poc[3] = 0.92434808250642;
					}
				
					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[0],   ref coef, 0);
					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[1],   ref coef, 5);
					// BL_36 and LK_48 equal 10 and 15, so these calls write the third and fourth
					// sections at the same offsets as the low-pass path.
					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[2],   ref coef, BL_36);
					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[3],   ref coef, LK_48);
					break;
			}
		}

        /// <summary>
        /// Builds by repeating sections: order 2 copies one first-order section to offset 5, order
        /// 4 copies one second-order section, order 6 uses three second-order sections, and order 8
        /// copies two second-order sections to offsets 10 and 15.
        /// </summary>
        internal static void DAPLinkwitzLPF(byte order, double fc,   ref double[] coef)
        {
			double []poc = new double[4];
			double coefOC = 2 * PI * fc / FS;
			double theta = coefOC / 2;

			switch(order)
			{
				case 2:
					GeneralLPF1stOrder(2.0 * Math .Tan(theta), 1.0,   ref coef, 0);
					// Duplicating a section squares its response, matching CoefNum = 2 in
					// HlpCurve.
					for(int i=0; i<5; ++i)
						coef[i+5] = coef[i];
					break;
				
				case 4:
					poc[0] = 1.41421356237309;
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[0],   ref coef, 0);
					for(int i=0; i<5; ++i)
						coef[i+5] = coef[i];
					break;

				case 6:
					poc[0] = 0.76536686473018;
					poc[1] = 1.84775906502257;
					poc[2] = 1.41421356237309;
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[0],   ref coef, 0);
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[1],   ref coef, 5);
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[2],   ref coef, 10);
					break;
				
				case 8:
					poc[0] = 0.76536686473018;
					poc[1] = 1.84775906502257;				
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[0],   ref coef, 0);
					GeneralLPF2ndOrder(2.0 * Math .Tan(theta), poc[1],   ref coef, 5);
					for(int i=0; i<5; ++i)
					{
						coef[i+10]    = coef[i];
						coef[i+15]  = coef[i+5];
					}
					break;
			}
		}

        /// <summary>
        /// High-pass counterpart of DAPLinkwitzLPF, with the same copies and offsets, and c1 =
        /// 2·tan²(theta) passed to each section.
        /// </summary>
        internal static void DAPLinkwitzHPF(byte order, double fc,   ref double[] coef)
        {
			double []poc = new double[4];
			double coefOC = 2.0 * PI * fc / FS;
			double theta = coefOC / 2;
			double coefStanceConst = 2.0 * Math .Tan(theta) * Math .Tan(theta);

			switch(order)
			{
				case 2:
					GeneralHPF1stOrder(2.0 * Math .Tan(theta), coefStanceConst, 1.0,   ref coef, 0);
					for(int i=0; i<5; ++i)
						coef[i+5] = coef[i];
					break;
				
				case 4:
					poc[0] = 1.41421356237309;
					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[0],   ref coef, 0);
					for(int i=0; i<5; ++i)
						coef[i+5] = coef[i];
					break;

				case 6:
					poc[0] = 0.76536686473018;
					poc[1] = 1.84775906502257;
					poc[2] = 1.41421356237309;
					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[0],   ref coef, 0);
					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[1],   ref coef, 5);
					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[2],   ref coef, 10);
					break;
				
				case 8:
					poc[0] = 0.76536686473018;
					poc[1] = 1.84775906502257;				
					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[0],   ref coef, 0);
					GeneralHPF2ndOrder(2.0 * Math .Tan(theta), coefStanceConst, poc[1],   ref coef, 5);
					// Runs after both builds so that sections three and four repeat the finished
					// first and second sections.
					for(int i=0; i<5; ++i)
					{
						coef[i+10]    = coef[i];
						coef[i+15]  = coef[i+5];
					}
					break;
			}
		}
    }

}
