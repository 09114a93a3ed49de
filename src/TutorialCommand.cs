/*
 * Holds the scripted tutorial as an ordered list of command entries, built once in the static
 * constructor. TutorialManager fetches entries one at a time by index through Command and runs
 * each, so list order is play order. An index past the last entry throws, and that throw is what
 * ends the tutorial. The type of each entry's Param depends on its command, and TutorialManager
 * unboxes it with exact casts.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// チュートリアルコマンド
/// </summary>
public class TutorialCommand
{
	public enum Cmd
	{
		Text,
		TextTap,
		TextTapOnly,
		TextHide,
		StartCube,
		ButtonOn,
		ButtonOff,
		TapNaviOn,
		TapNaviOff,
		TapButton,
		TapPanel,
		TapArrow,
		DecideParts,
		PutParts,
		WaitClear,
		WaitFailed,
		ActClosePanel,
		Wait,
		FontSize,
		Reset,
	}

	/// <summary>
	/// One step: a command and its boxed argument, which is null for commands that take none.
	/// </summary>
	public class Data
	{
		public Cmd Command;
		public object Param;
	}

	/// <summary>
	/// Buttons the tutorial can enable or wait on; None is the default and means that no button is
	/// enabled.
	/// </summary>
	public enum Button
	{
		Reset,
		ScreenShot,
		Start,
		Hint,
		Decide,
		Move,
		Delete,
		Close,
		NextWorld,
		WorldSelect,
		Back,
		Next,
		Stick,
		Stop,
		Rule,
		Arrow,
		None,
	}

	/// <summary>
	/// Filled once by the static constructor and only read after that.
	/// </summary>
	static List<Data>	Tutorial1;

	static TutorialCommand()
	{
		// The list is built in a local and is assigned to the static field only once it is
		// complete, at the end.
		var Tutorial1 = new List<Data>();
		
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_0 });
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_1 });
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_2 });
		Tutorial1.Add(new Data(){ Command = Cmd.TextHide });
		// The int picks the navigation prefab: TutorialManager loads the path constant with this
		// number appended, so 0 loads the prefab whose name ends in 0.
		Tutorial1.Add(new Data(){ Command = Cmd.TapNaviOn, Param = 0 });
		// ButtonOn enables the button before TapButton waits for it, and ButtonOff disables it
		// again afterwards. Each TapNaviOn is paired with a TapNaviOff because only the latest
		// navi object is tracked.
		Tutorial1.Add(new Data(){ Command = Cmd.ButtonOn, Param = Button.Start });
		Tutorial1.Add(new Data(){ Command = Cmd.TapButton, Param = Button.Start  });
		Tutorial1.Add(new Data(){ Command = Cmd.ButtonOff });
		Tutorial1.Add(new Data(){ Command = Cmd.TapNaviOff });		
		Tutorial1.Add(new Data(){ Command = Cmd.StartCube });		
		// This must be a float literal, because TutorialManager unboxes it with (float); an int
		// such as 1 would throw InvalidCastException. The 0.2 s delay starts only once a failure
		// has been reported.
		Tutorial1.Add(new Data(){ Command = Cmd.WaitFailed, Param = 0.2f });		
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_3 });		
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_4 });		
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_5 });		
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_6 });		
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_7 });		
		// Reset calls UIManager.TutorialStop, which retries through the start button, before the
		// panel steps begin.
		Tutorial1.Add(new Data(){ Command = Cmd.Reset, });		
		Tutorial1.Add(new Data(){ Command = Cmd.TextHide });
		Tutorial1.Add(new Data(){ Command = Cmd.TapNaviOn, Param = 1 });
		Tutorial1.Add(new Data(){ Command = Cmd.TapPanel, Param = 0 });
		Tutorial1.Add(new Data(){ Command = Cmd.TapNaviOff });		
		Tutorial1.Add(new Data(){ Command = Cmd.TapNaviOn, Param = 2 });		
		// The int pair is the board cell (x, y); PanelManager accepts the panel only there.
		Tutorial1.Add(new Data(){ Command = Cmd.PutParts, Param = new int[]{ 4,4 } });
		Tutorial1.Add(new Data(){ Command = Cmd.TapNaviOff });		
		Tutorial1.Add(new Data(){ Command = Cmd.Wait, Param = 0.5f });		
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_8 });			
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_9 });			
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_10 });	
		Tutorial1.Add(new Data(){ Command = Cmd.TextHide });
		Tutorial1.Add(new Data(){ Command = Cmd.TapNaviOn, Param = 3 });
		// TutorialManager only waits for IsEndAction here; the direction is available to other
		// code through CurrentParam.
		Tutorial1.Add(new Data(){ Command = Cmd.TapArrow, Param = Define.Direction.Left });
		Tutorial1.Add(new Data(){ Command = Cmd.TapNaviOff });		
		Tutorial1.Add(new Data(){ Command = Cmd.Wait, Param = 0.5f });		
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_11 });			
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_12 });
		Tutorial1.Add(new Data(){ Command = Cmd.TextHide });
		Tutorial1.Add(new Data(){ Command = Cmd.TapNaviOn, Param = 0 });
		Tutorial1.Add(new Data(){ Command = Cmd.ButtonOn, Param = Button.Start });
		Tutorial1.Add(new Data(){ Command = Cmd.TapButton, Param = Button.Start  });
		Tutorial1.Add(new Data(){ Command = Cmd.ButtonOff });
		Tutorial1.Add(new Data(){ Command = Cmd.TapNaviOff });		
		Tutorial1.Add(new Data(){ Command = Cmd.StartCube });	
		Tutorial1.Add(new Data(){ Command = Cmd.WaitClear });	
		Tutorial1.Add(new Data(){ Command = Cmd.Wait, Param = 1.0f });	
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_13 });			
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_14 });			
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_15 });			
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_16 });			
		// FontSize also clears the current text, and the next message, T1_17, is then shown at
		// size 100.
		Tutorial1.Add(new Data(){ Command = Cmd.FontSize, Param = 100 });			
		Tutorial1.Add(new Data(){ Command = Cmd.TextTap, Param = TutorialMessage.Def_T1.T1_17 });	
		Tutorial1.Add(new Data(){ Command = Cmd.TextHide });
		Tutorial1.Add(new Data(){ Command = Cmd.TapNaviOn, Param = 4 });
		Tutorial1.Add(new Data(){ Command = Cmd.ButtonOn, Param = Button.NextWorld });
		Tutorial1.Add(new Data(){ Command = Cmd.TapButton, Param = Button.NextWorld });
		Tutorial1.Add(new Data(){ Command = Cmd.ButtonOff });
		Tutorial1.Add(new Data(){ Command = Cmd.TapNaviOff });

		TutorialCommand.Tutorial1 = Tutorial1;
	}
	
	/// <summary>
	/// Returns the entry at index. For an index outside 0 to Count − 1 the List indexer throws
	/// ArgumentOutOfRangeException, and TutorialManager.ExecCommand catches it to finish.
	/// </summary>
	public static Data Command(int index)
	{
		return Tutorial1[index];
	}
}
