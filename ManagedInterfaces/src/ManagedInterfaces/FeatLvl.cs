/*
 * One enum holds several level scales, each under its own prefix and counting up from 0, so values
 * from different groups overlap and compare equal.
 */
namespace ManagedInterfaces
{
	public enum FeatLvl
	{
		/// <summary>
		/// Shares 0 with the lowest level of every group. Because many members share a value, a
		/// switch cannot list two of them as cases, and formatting a value may print any member
		/// with that value.
		/// </summary>
		______              = 0,

		R_TimeLimit					= 0,
		R_7Stations					= 1,
		/// <summary>
		/// R_Full, CV_FreeSites1 and CA_NoFp are all 2, so FeatLvl.R_Full == FeatLvl.CA_NoFp is
		/// true.
		/// </summary>
		R_Full						= 2,

		W_NotAllowed				= 0,
		W_RadioOnly					= 1,
		W_AutoloadOnly				= 2,
		W_Full						= 3,

		S_Limited					= 0,
		S_AudioOnly					= 1,
		S_LinksOnly					= 2,
		S_Full						= 3,

		CV_FilesLimit				= 0,
		CV_SizeLimit				= 1,
		CV_FreeSites1				= 2,
		CV_FreeSites2				= 3,
		CV_Full						= 4,

		SC_TimeLimit1				= 0,
		SC_TimeLimit2				= 1,
		SC_Full				        = 2,

		CA_FilesLimit				= 0,
		CA_NoStream				    = 1,
		CA_NoFp				        = 2,
		CA_Full				        = 3,

		CO_TimeLimit4All			= 0,
		CO_FreeVideoOnly			= 1,
		CO_TimeLimit4Video			= 2,
		CO_Full						= 3,

		D_TimeLimit					= 0,
		D_Full						= 1,

		CD_Demo						= 0,
		CD_Hidden					= 1,
		CD_TB_Std					= 2,
		CD_Audio					= 3,
		CD_Full						= 4,

		TV_Limited					= 0,
		TV_Full						= 1,

		M_None						= 0,
		M_Hidden					= 1,
		M_Tagging					= 2,
		M_Full						= 3,

		B_Demo						= 0,
		B_Standard					= 1,
		B_SubProduct				= 2,
		B_Tormera					= 3,
	};
}
