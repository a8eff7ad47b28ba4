/*
 * Groups the game's shared enums for buttons, character voice lines, languages and goods inside
 * one MonoBehaviour class.
 */
using UnityEngine;

public class C_Enums : MonoBehaviour {

	public enum ButtonType{
		eEmpty,
		ePlay,
		eSite,
		eRate,
		ePro,
		eMenu,
		eBack,
		eSound,
		eExit,
		eFifteen,
		eHexogon,
		eTurnsKvadro,
		ePhoto,
		eSavePhoto,
		eFreeMove,
		eMoveAndTurn,
		eTwoPhotosChange,
		eMenuTPE,

	}
	public enum CharVoises
	{
		iCan,
		HowMauch,
		ThanksPeppa,
	}
	

																
	/// <summary>
	/// Values are explicit because Language stores them as PlayerPrefs integers; none is 0, the
	/// same value GetInt returns for a missing key.
	/// </summary>
	public enum Local
	{
		EN=1,
		SP=2,
		PT=3,
		RU=4,
		FR=5,
		ITAL=6,
		GER=7,
		GRES=8,
		CHI=9,
		CHE=10,
		DAU=11,
		none = 0
	}
	public enum Goods
	{
		orange,
		apple,
		ball,
		banana,
		car,
		crown,
		cucumber,
		dinosaur,
		drum,
		horse,
		jokeBox,
		kettle,
		lemon,
		pineapple,
		plane,
		ship,
		spagetti,
		teddybear,
		tomato,
		rocket,
	}

	public enum Voises
	{
		GazelSay,
		SusiSay1_0,
		PeppaSay1_0,
		SysiSay1_1,
		PeppaWeareHave,
		SusiNoButhave,
		SusiYep,
		PeppaPay,
		PeppaCoins,
		PeppaThanks0,
		PeppaThanks1,
		peppaNext,
		

	}

}
