/*
 * Defines a radish's state, from white through turning green to still, and which character a
 * radish is, with seven Ojisan and four Sudou variants.
 */
using UnityEngine;

public enum RadishState
{
	White, ///< 白い状態.
	ChangeGreen, ///< 変身中.
	Green, ///< 緑.
	ChangeEnd, ///< 変身終了
	End, ///< 静止
	/// <summary>
	/// Still, like End, but scrolling is not allowed.
	/// </summary>
	NonScrollable, ///< 静止;スクロール不可
}

public enum RadishType
{
	Ojisan1,                    ///< おじさん1
	Ojisan2,                    ///< おじさん2
	Ojisan3,                    ///< おじさん3
	Ojisan4,                    ///< おじさん4
	Ojisan5,                    ///< おじさん5
	Ojisan6,                    ///< おじさん6
	Ojisan7,                    ///< おじさん7
	Sudou1,                     ///< スドウ1
	Sudou2,                     ///< スドウ2
	Sudou3,                     ///< スドウ3
	Sudou4,                     ///< スドウ4
	White,                      ///< 白
}
