/*
 * Builds byte commands for a DSP by writing into a shared InfoTab and serialising one record at a
 * time. Each Set method first stores the new values in the matching InfoTab field, through a ref
 * or an array element, so the table keeps the latest state. It then writes LoadIndex, a 16-bit
 * function id from MakeFunId and the record's OnStream output into a ByteStream. Get methods write
 * only LoadIndex and the same id, with no payload. CmdSetInfo instead streams a whole InfoTab, and
 * OnReadWrite replaces Tab with the table returned from a ByteFile, so later commands edit that
 * instance.
 */
using System;

using CommLib.bytes;

using WpfDspMan.Types;

namespace WpfDspMan.Datas {
	public class DspCmd : IByteReadWrite {
#pragma warning disable RCS1213
		private const bool DEBUG = false;
#pragma warning restore RCS1213

		/// <summary>
		/// The table is held by reference, not copied, so every Set method edits the caller's
		/// InfoTab until OnReadWrite replaces it.
		/// </summary>
		public DspCmd( InfoTab tab ) {
			Tab = tab;
		}

		/// <summary>
		/// Each call reads this field's current value and writes it first in every Set and Get
		/// command except CmdSetInfo, so callers set it before building commands.
		/// </summary>
		public ushort LoadIndex;

		private InfoTab Tab{ get; set; }

		/// <summary>
		/// Tab is passed through the ByteFile &amp; operator, and the returned object, cast to
		/// InfoTab, replaces it, so commands built afterwards read and edit that object.
		/// </summary>
		public void OnReadWrite( ByteFile b ) {
			Tab = ( InfoTab )( b & Tab );
		}

		/// <summary>
		/// 信号送受信に使用する
		/// </summary>
		/// <param name="index">送受信用ID</param>
		public byte[] CmdSetInfo( uint index, InfoTab inf ) {
			var bs = new ByteStream();

			bs.Put( index );
			inf.OnStream( bs, true );

			return bs.Get4ByteData();
		}
		/// <summary>
		/// Same as the indexed overload, but the byte image holds only the streamed table, with no
		/// leading index.
		/// </summary>
		public byte[] CmdSetInfo( InfoTab inf ) {
			var bs = new ByteStream();

			inf.OnStream( bs, true );

			return bs.Get4ByteData();
		}

		/// <summary>
		/// Packs io into the high 16 bits and (int)id + ch, truncated to 16 bits, into the low 16
		/// bits; for example, io 1 with id + ch equal to 5 gives 0x00010005.
		/// </summary>
		public static uint MakeFunXId( ushort io, EFuncId id, int ch, int eq ) {
			return (uint) ( (ushort) ( (int) id + ch ) | ( (uint) io << 16 ) );
		}

		/// <summary>
		/// Maps a function and its indices to the 16-bit id sent after LoadIndex. Only L1_GAIN
		/// looks at io: io 0 adds 8, io 1 adds nothing, and any other io leaves the switch and gets
		/// id + ch. L2_PEQ gives each channel a block of MAX_EQ_FREQ ids, so ch 2 with eq 3 yields
		/// id + 2 * MAX_EQ_FREQ + 3. LK10_EQ ignores the enum value and returns 330 + eq. Every
		/// other function returns id + ch.
		/// </summary>
		private static UInt16 MakeFunId( ushort io, EFuncId id, ushort ch = 0, ushort eq = 0 ) {
			switch( id ) {
			case EFuncId.L1_GAIN: {
				switch( io ) {
				case 0 :
					return( ushort )( (int) id + ch + 8 );
				case 1 :
					return( ushort )( (int) id + ch + 0 );
				}
			}
				break;
			case EFuncId.L2_PEQ: {
				return( UInt16 )( (int) id + ( ch * InfoTab.MAX_EQ_FREQ ) + eq );
			}
			case EFuncId.LK10_EQ: {
				return( UInt16 )( 330 + eq );
			}
			}
			return( UInt16 )( (int) id + ch );
		}

		public byte[] CmdSetSourceMixer( ushort src, float srcGain, ushort mix, float mixGain ) {
			// The ref binds to the field inside Tab, so the assignments below change the stored
			// record rather than a copy, and the same values are then streamed.
			ref var source = ref Tab.l0_source;

			source.MainType = src;
			source.MixType = mix;

			source.MainGain = srcGain;
			source.MixGain = mixGain;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.L0_SOURCE ) );

			source.OnStream( bs, true );
			return bs.Get4ByteData();
		}
		public byte[] CmdSetGain( ushort io, ushort ch, float gain, bool mute, bool phase ) {
			ref var gains = ref Tab.l1_gain;
			// Out-of-range indices wrap instead of throwing, so a ch equal to MAX_CHANNEL becomes
			// 0, and the wrapped values also build the function id.
			io %= InfoTab.MAX_IN_OUT;
			ch %= InfoTab.MAX_CHANNEL;

			gains[ io, ch ].Gain = gain;
			gains[ io, ch ].Mute = (byte) ( mute ? 1 : 0 );
			gains[ io, ch ].Phase = (byte) ( phase ? 1 : 0 );
			// CmdType tells the three L1 commands apart: 0 here for gain, mute and phase, 1 for EQ
			// bypass, and 2 for EQ reset. All three share one function id and stream the full
			// record, so fields they leave alone carry their last stored values.
			gains[ io, ch ].CmdType = 0;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( io, EFuncId.L1_GAIN, ch, 0 ) );

			gains[ io, ch ].OnStream( bs, true );
			return bs.Get4ByteData();
		}
		public byte[] CmdSetEqBypass( ushort io, ushort ch, bool bypass ) {
			ref var gains = ref Tab.l1_gain;
			io %= InfoTab.MAX_IN_OUT;
			ch %= InfoTab.MAX_CHANNEL;
			gains[ io, ch ].CmdType = 1;
			gains[ io, ch ].EqByPass = (byte) ( bypass ? 1 : 0 );

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( io, EFuncId.L1_GAIN, ch, 0 ) );

			gains[ io, ch ].OnStream( bs, true );
			return bs.Get4ByteData();
		}
		public byte[] CmdSetEqReset( ushort io, ushort ch ) {
			ref var gains = ref Tab.l1_gain;
			io %= InfoTab.MAX_IN_OUT;
			ch %= InfoTab.MAX_CHANNEL;
			// Only CmdType changes; the gain, mute, phase and bypass already held in the table are
			// resent unchanged.
			gains[ io, ch ].CmdType = 2;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( io, EFuncId.L1_GAIN, ch, 0 ) );

			gains[ io, ch ].OnStream( bs, true );
			return bs.Get4ByteData();
		}

		public byte[] CmdSetEq( ushort io, ushort ch, ushort eq, ushort fc, float gain, float q, byte type, byte bypass ) {
			// l2_peq is an array, so writing through eqs[...] updates the element held in Tab.
			var eqs = Tab.l2_peq;
			io %= InfoTab.MAX_IN_OUT;
			ch %= InfoTab.MAX_CHANNEL;
			// eq wraps by MAX_EQ_FREQ, which keeps it inside its channel's block of ids in
			// MakeFunId.
			eq %= InfoTab.MAX_EQ_FREQ;
			eqs[ io, ch, eq ].Fc = fc;
			eqs[ io, ch, eq ].Gain = gain;
			eqs[ io, ch, eq ].Q = q;
			eqs[ io, ch, eq ].Type = type;
			eqs[ io, ch, eq ].Bypass = bypass;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( io, EFuncId.L2_PEQ, ch, eq ) );

			eqs[ io, ch, eq ].OnStream( bs, true );
			return bs.Get4ByteData();
		}

		/// <summary>
		/// io and ch are not wrapped here, so an out-of-range pair throws IndexOutOfRangeException
		/// at the array access and no bytes are returned; io plays no part in the function id.
		/// </summary>
		public byte[] CmdSetHpf( ushort io, ushort ch, ushort fc, byte type, byte bypass ) {
			var hpfs = Tab.l3_hpf;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( io, EFuncId.L3_HPE, ch, 0 ) );

			ref var hpf = ref hpfs[ io, ch ];
			hpf.Fc = fc;
			hpf.Type = type;
			hpf.Bypass = bypass;
			hpf.OnStream( bs, true );
			return bs.Get4ByteData();
		}

		/// <summary>
		/// Same layout as CmdSetHpf, applied to the low-pass table and the L4_LPF id, with the same
		/// unwrapped indexing.
		/// </summary>
		public byte[] CmdSetLpf( ushort io, ushort ch, ushort fc, byte type, byte bypass ) {
			var lpfs = Tab.l4_lpf;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( io, EFuncId.L4_LPF, ch, 0 ) );

			ref var lpf = ref lpfs[ io, ch ];
			lpf.Fc = fc;
			lpf.Type = type;
			lpf.Bypass = bypass;
			lpf.OnStream( bs, true );
			return bs.Get4ByteData();
		}

		/// <summary>
		/// The array slot is ch modulo mixers.Length, while the function id uses ch as passed; the
		/// two agree only for ch below the array length.
		/// </summary>
		public byte[] CmdSetMixer( ushort ch, float gain, ushort pass, ushort phase ) {
			ref var mixers = ref Tab.l5_mixer;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.L5_MIXER, ch ) );

			ref var mixer = ref mixers[ ch % mixers.Length ];
			mixer.Gain = gain;
			mixer.Pass = pass;
			mixer.Phase = phase;
			mixer.OnStream( bs, true );
			return bs.Get4ByteData();
		}

		/// <summary>
		/// ch indexes l6_delay directly, so a channel beyond its length throws.
		/// </summary>
		public byte[] CmdSetDelay( ushort ch, ushort time, byte bypass ) {
			var dlys = Tab.l6_delay;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.L6_DELAY, ch ) );

			ref var dly = ref dlys[ ch ];
			dly.Time = time;
			dly.Bypass = bypass;
			dly.OnStream( bs, true );
			return bs.Get4ByteData();
		}

		/// <summary>
		/// Changes only Mode; the whole lx1 record is streamed, so the Gain last stored by
		/// CmdSetSource goes out with it.
		/// </summary>
		public byte[] CmdSetInSel( uint mode ) {
			ref var inSel = ref Tab.lx1_inp_src;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX1_INS_SEL ) );

			inSel.Mode = mode;
			inSel.OnStream( bs, true );
			return bs.Get4ByteData();
		}

		/// <summary>
		/// Shares the LX1_INS_SEL id and record with CmdSetInSel, but also sets the gain.
		/// </summary>
		public byte[] CmdSetSource( uint mode, float gain ) {
			ref var inSel = ref Tab.lx1_inp_src;
			inSel.Mode = mode;
			inSel.Gain = gain;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX1_INS_SEL ) );

			inSel.OnStream( bs, true );
			return bs.Get4ByteData();
		}

		/// <summary>
		/// Sets only Mode of lx2_inp_mix; CmdSetMixer(mode, gain) writes the same record and id and
		/// sets a gain as well.
		/// </summary>
		public byte[] CmdSetHlMode( uint mode ) {
			ref var hlMode = ref Tab.lx2_inp_mix;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX2_HL_MODE ) );

			hlMode.Mode = mode;
			hlMode.OnStream( bs, true );
			return bs.Get4ByteData();
		}
		/// <summary>
		/// This two-argument overload addresses lx2_inp_mix under LX2_HL_MODE, not the per-channel
		/// l5_mixer table used by the four-argument CmdSetMixer.
		/// </summary>
		public byte[] CmdSetMixer( ushort mode, float gain ) {
			ref var hlMode = ref Tab.lx2_inp_mix;
			hlMode.Mode = mode;
			hlMode.Gain = gain;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX2_HL_MODE ) );

			hlMode.OnStream( bs, true );
			return bs.Get4ByteData();
		}

		/// <summary>
		/// ch selects both the lx3_out_mode element and the id offset, and it is not wrapped.
		/// </summary>
		public byte[] CmdSetOutMode( ushort ch, byte chn, byte site, byte side, byte speaker ) {
			var outMode = Tab.lx3_out_mode;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX3_OUT_MODE, ch ) );

			ref var out3 = ref outMode[ ch ];
			out3.Site = site;
			out3.Side = side;
			out3.Speaker = speaker;
			out3.OnStream( bs, true );
			return bs.Get4ByteData();
		}

		/// <summary>
		/// mute and phase are taken as raw bytes here, not converted from bool as in CmdSetGain.
		/// </summary>
		public byte[] CmdSetMainGainIn( float gain, byte mute, byte phase ) {
			ref var mgin = ref Tab.lx4_main_in_gain;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX4_MAIN_IN_GAIN ) );

			mgin.Gain = gain;
			mgin.Mute = mute;
			mgin.Phase = phase;

			mgin.OnStream( bs, true );
			return bs.Get4ByteData();
		}
		public byte[] CmdSetMainGainOut( float gain, byte mute, byte phase ) {
			ref var mgot = ref Tab.lx5_main_out_gain;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX5_MAIN_OUT_GAIN ) );

			mgot.Gain = gain;
			mgot.Mute = mute;
			mgot.Phase = phase;

			mgot.OnStream( bs, true );
			return bs.Get4ByteData();
		}

		/// <summary>
		/// The single lx6_noise_gate record receives the value as its NoiseGate level, and the id
		/// is built with io 0.
		/// </summary>
		public byte[] CmdSetNoiseGate( ushort io, float gain ) {
			ref var noise = ref Tab.lx6_noise_gate;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX6_NOISE_GATE ) );
			noise.NoiseGate = gain;

			noise.OnStream( bs, true );
			return bs.Get4ByteData();
		}

		public byte[] CmdSetHighEnhance( uint fc, float gain ) {
			ref var eqHi = ref Tab.lx7_high_enhance;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX7_HIGH_ENH ) );

			// fc is cut to its low 16 bits, so 70000 becomes 4464. Q is fixed at 0.707, and Type
			// and Bypass are set to 0, so each call resends these settings whatever the table
			// held.
			eqHi.Fc = (ushort) ( fc & 0xffff );
			eqHi.Gain = gain;
			eqHi.Q = 0.707f;
			eqHi.Type = 0;
			eqHi.Bypass = 0;

			eqHi.OnStream( bs, true );
			return bs.Get4ByteData();
		}

		public byte[] CmdSetMidEnhance( uint fc, float gain ) {
			ref var eqMid = ref Tab.lx8_mid_enhance;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX8_MID_ENH ) );

			eqMid.Fc = (ushort) ( fc & 0xffff );
			eqMid.Gain = gain;
			// The mid band uses a fixed Q of 0.4, where the high and low bands use 0.707.
			eqMid.Q = 0.4f;
			eqMid.Type = 0;
			eqMid.Bypass = 0;

			eqMid.OnStream( bs, true );
			return bs.Get4ByteData();
		}
		public byte[] CmdSetLowEnhance( uint fc, float gain ) {
			ref var eqLow = ref Tab.lx9_low_enhance;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX9_LOW_ENH ) );

			eqLow.Fc = (ushort) ( fc & 0xffff );
			eqLow.Gain = gain;
			eqLow.Q = 0.707f;
			eqLow.Type = 0;
			eqLow.Bypass = 0;

			eqLow.OnStream( bs, true );
			return bs.Get4ByteData();
		}

		public byte[] CmdSetPeak( ushort ch, float thrd, float ratio, uint hold, uint release, uint knee, bool bypass ) {
			// ch indexes lx10_peak directly and also offsets the id.
			ref var peak = ref Tab.lx10_peak[ ch ];

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX10_PEAK, ch ) );

			peak.Thrd = thrd;
			peak.Ratio = ratio;
			peak.Hold = hold;
			peak.Knee = knee;
			// Release is clamped to at least 1, so 0 is sent as 1.
			peak.Release = release < 1 ? 1 : release;
			peak.Bypass = (uint) ( bypass ? 1 : 0 );
			peak.OnStream( bs, true );
			return bs.Get4ByteData();
		}
		/// <summary>
		/// There is one RMS record under one id, and all six values are stored as given.
		/// </summary>
		public byte[] CmdSetRms( float thrd, float ratio, uint hold, uint attack, uint release, uint knee ) {
			ref var rms = ref Tab.lx11_rms;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX11_RMS ) );

			rms.Thrd = thrd;
			rms.Ratio = ratio;
			rms.Hold = hold;
			rms.Attack = attack;
			rms.Release = release;
			rms.Knee = knee;
			rms.OnStream( bs, true );
			return bs.Get4ByteData();
		}

		/// <summary>
		/// Karaoke input gain uses the same CmdType scheme as the L1 gain commands: 0 for gain, 1
		/// for EQ bypass, 2 for EQ reset, all under the LK1_INP_GAIN id.
		/// </summary>
		public byte[] CmdSetKaraokeInpGain( float gain, bool mute, bool phase ) {
			ref var gains = ref Tab.lk1_inp_gain;
			gains.Gain = gain;
			gains.Mute = (byte) ( mute ? 1 : 0 );
			gains.Phase = (byte) ( phase ? 1 : 0 );
			gains.CmdType = 0;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LK1_INP_GAIN ) );

			gains.OnStream( bs, true );
			return bs.Get4ByteData();
		}
		public byte[] CmdSetKaraokeEqBypass( bool bypass ) {
			ref var gains = ref Tab.lk1_inp_gain;
			gains.CmdType = 1;
			gains.EqByPass = (byte) ( bypass ? 1 : 0 );


			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LK1_INP_GAIN ) );

			gains.OnStream( bs, true );
			return bs.Get4ByteData();
		}
		public byte[] CmdSetKaraokeEqReset() {
			ref var gains = ref Tab.lk1_inp_gain;
			gains.CmdType = 2;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LK1_INP_GAIN ) );

			gains.OnStream( bs, true );
			return bs.Get4ByteData();
		}
		/// <summary>
		/// Each karaoke setter from here to CmdSetKaraokeBass stores one int in its single record
		/// and streams it under its own id.
		/// </summary>
		public byte[] CmdSetKaraokeMode( int mode ) {
			ref var modes = ref Tab.lk2_mode;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LK2_MODE ) );
			modes.Mode = mode;

			modes.OnStream( bs, true );
			return bs.Get4ByteData();
		}
		public byte[] CmdSetKaraokeMainGain( int gain ) {
			ref var gains = ref Tab.lk3_gain;
			gains.Gain = gain;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LK3_MAIN ) );

			gains.OnStream( bs, true );
			return bs.Get4ByteData();
		}
		public byte[] CmdSetKaraokeEcho( int echo ) {
			ref var echos = ref Tab.lk4_echo;
			echos.Echo = echo;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LK4_ECHO ) );

			echos.OnStream( bs, true );
			return bs.Get4ByteData();
		}
		public byte[] CmdSetKaraokeRev( int rev ) {
			ref var revs = ref Tab.lk5_rev;
			revs.Rev = rev;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LK5_REV ) );

			revs.OnStream( bs, true );
			return bs.Get4ByteData();
		}
		public byte[] CmdSetKaraokeTreble( int treble ) {
			ref var trebles = ref Tab.lk6_treble;
			trebles.Treble = treble;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LK6_TREBLE ) );

			trebles.OnStream( bs, true );
			return bs.Get4ByteData();
		}
		public byte[] CmdSetKaraokeBass( int bass ) {
			ref var basss = ref Tab.lk7_bass;
			basss.Bass = bass;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LK7_BASS ) );

			basss.OnStream( bs, true );
			return bs.Get4ByteData();
		}
		/// <summary>
		/// The karaoke HPF and LPF are single records, so no index is involved.
		/// </summary>
		public byte[] CmdSetKaraokeHpf( ushort fc, byte type, byte bypass ) {
			ref var hpf = ref Tab.lk8_hpf;
			hpf.Fc = fc;
			hpf.Type = type;
			hpf.Bypass = bypass;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LK8_HPF ) );

			hpf.OnStream( bs, true );
			return bs.Get4ByteData();
		}
		public byte[] CmdSetKaraokeLpf( ushort fc, byte type, byte bypass ) {
			ref var lpf = ref Tab.lk9_lpf;
			lpf.Fc = fc;
			lpf.Type = type;
			lpf.Bypass = bypass;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LK9_LPF ) );

			lpf.OnStream( bs, true );
			return bs.Get4ByteData();
		}
		public byte[] CmdSetKaraokeEq( ushort eq, ushort fc, float gain, float q, byte type, byte bypass ) {
			var eqs = Tab.lk10_eq;
			// eq wraps by MAX_KARA_EQ and, through MakeFunId, gives id 330 + eq; for example, eq 2
			// gives 332.
			eq %= InfoTab.MAX_KARA_EQ;
			eqs[ eq ].Fc = fc;
			eqs[ eq ].Gain = gain;
			eqs[ eq ].Q = q;
			eqs[ eq ].Type = type;
			eqs[ eq ].Bypass = bypass;

			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LK10_EQ, 0, eq ) );

			eqs[ eq ].OnStream( bs, true );
			return bs.Get4ByteData();
		}

		/// <summary>
		/// A Get request carries only LoadIndex and the function id, which is built the same way as
		/// for the matching Set, so the id names the record to read back.
		/// </summary>
		public byte[] CmdGetSource() {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.L0_SOURCE ) );
			return bs.Get4ByteData();
		}
		/// <summary>
		/// Indices are not wrapped here, unlike CmdSetGain, so a ch at or above MAX_CHANNEL yields
		/// a different id than the Set call would send.
		/// </summary>
		public byte[] CmdGetGain( ushort io, ushort ch ) {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( io, EFuncId.L1_GAIN, ch ) );
			return bs.Get4ByteData();
		}
		/// <summary>
		/// Uses the L2_PEQ block formula, id + ch * MAX_EQ_FREQ + eq, with eq taken as passed.
		/// </summary>
		public byte[] CmdGetEq( ushort io, ushort ch, ushort eq ) {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( io, EFuncId.L2_PEQ, ch, eq ) );
			return bs.Get4ByteData();
		}

		public byte[] CmdGetHpf( ushort io, ushort ch ) {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( io, EFuncId.L3_HPE, ch ) );
			return bs.Get4ByteData();
		}

		public byte[] CmdGetLpf( ushort io, ushort ch ) {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( io, EFuncId.L4_LPF, ch ) );
			return bs.Get4ByteData();
		}

		public byte[] CmdGetMixer( ushort ch ) {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.L5_MIXER, ch ) );
			return bs.Get4ByteData();
		}

		public byte[] CmdGetDelay( ushort ch ) {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.L6_DELAY, ch ) );
			return bs.Get4ByteData();
		}

		public byte[] CmdGetInSel() {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX1_INS_SEL ) );

			return bs.Get4ByteData();
		}

		public byte[] CmdGetHlMode() {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX2_HL_MODE ) );

			return bs.Get4ByteData();
		}

		public byte[] CmdGetOutMode( ushort ch ) {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX3_OUT_MODE, ch ) );

			return bs.Get4ByteData();
		}

		public byte[] CmdGetMainGainIn() {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX4_MAIN_IN_GAIN ) );
			return bs.Get4ByteData();
		}
		public byte[] CmdGetMainGainOut() {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX5_MAIN_OUT_GAIN ) );
			return bs.Get4ByteData();
		}

		/// <summary>
		/// io reaches MakeFunId, but LX6_NOISE_GATE falls to the default id + ch with ch 0, so
		/// every io gives the same id.
		/// </summary>
		public byte[] CmdGetNoiseGate( ushort io ) {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( io, EFuncId.LX6_NOISE_GATE ) );
			return bs.Get4ByteData();
		}

		public byte[] CmdGetHighEnhance() {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX7_HIGH_ENH ) );

			return bs.Get4ByteData();
		}

		public byte[] CmdGetMidEnhance() {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX8_MID_ENH ) );
			return bs.Get4ByteData();
		}
		public byte[] CmdGetLowEnhance() {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX9_LOW_ENH ) );
			return bs.Get4ByteData();
		}

		/// <summary>
		/// ch offsets the LX10_PEAK id, as in CmdSetPeak.
		/// </summary>
		public byte[] CmdGetPeak( ushort ch ) {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX10_PEAK, ch ) );
			return bs.Get4ByteData();
		}
		public byte[] CmdGetRms() {
			var bs = new ByteStream();

			bs.Put( LoadIndex );
			bs.Put( MakeFunId( 0, EFuncId.LX11_RMS ) );
			return bs.Get4ByteData();
		}
	}
}
