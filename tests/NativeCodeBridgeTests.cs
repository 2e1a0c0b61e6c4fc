/*
 * Checks that NativeCodeBridge forwards calls to the plugin log on Android, with a flurry event
 * for each score submission, and that it logs nothing in the editor.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class NativeCodeBridgeTests
{
	[Fact]
	public void AndroidCallsReachThePluginAndTheEditorKeepsThem()
	{
		Application.platform = RuntimePlatform.Android;
		Host.Log.Clear();
		NativeCodeBridge.Init();
		NativeCodeBridge.SubmitBestScore("42", "board");
		NativeCodeBridge.LogFlurryEvent("E");
		Assert.Equal(new[] { "gplayLeaderboardSubmitScore(board, 42)", "flurryLogEvent(SUBMIT_BEST_SCORE_42_board)", "flurryLogEvent(E)" }, Host.Log);

		Application.platform = RuntimePlatform.WindowsEditor;
		Host.Log.Clear();
		NativeCodeBridge.SubmitBestScore("42", "board");
		NativeCodeBridge.LogFlurryEvent("E");
		Assert.Empty(Host.Log);
	}
}
