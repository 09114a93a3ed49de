/*
 * Stores the tutorial's message texts and looks them up by Def_T1 value, which TutorialCommand
 * entries carry and TutorialManager passes to Message as an int.
 */
using UnityEngine;

public class TutorialMessage {

	public enum Def_T1
	{
		T1_0,
		T1_1,
		T1_2,
		T1_3,
		T1_4,
		T1_5,
		T1_6,
		T1_7,
		T1_8,
		T1_9,
		T1_10,
		T1_11,
		T1_12,
		T1_13,
		T1_14,
		T1_15,
		T1_16,
		T1_17,
		/// <summary>
		/// Equals the number of strings in TextT1, which is 18.
		/// </summary>
		Max
	}

	public static readonly string[] TextT1 = new string[]{
		"マジックキューブの世界にようこそ",
		"このゲームは様々なパネルを使い\nキューブをゴールへと導くゲームです",
		"言ってることがよくわからない？\n百聞は一見に如かず\nまずは試しにキューブを転がしてみましょう",
		"落下してしまいましたね？",
		"キューブは人の心のように移ろいやすいもの",
		"正しく導いてあげなければ\n奈落へと落ちてしまいます",
		"そのためにはあなたの助けが必要なのです",
		"次はパネルを設置してみましょう",
		"パネルをステージに設置すると\n方向選択矢印が出現し",
		"変えたい方向の\n矢印を押すことで\nパーツの方向が変わります",
		"それでは実際にパネルの向きを変えてみましょう",
		"いよいよ準備が整いました",
		"それではstartボタンで\nキューブを転がしましょう",
		"以上がこのゲームの基本です\n簡単でしょう？",
		"さて、ここから先は\nあなたの力で進んでください",
		"新しい世界に進めば進むほど\n想像を絶する困難が\n待ち受けています",
		"あなたにこの世界を\n制覇することができますか？",
		"Good Luck!!!",
	};

	/// <summary>
	/// The index must be 0 to 17; any other value throws.
	/// </summary>
	public static string Message(int index)
	{
		return TextT1[index];
	}
}
