/*
 * Runs the scores server in this process and sends the game's http traffic to it through the
 * http_proxy variable, or to a closed port to make requests fail. The tests fill the leaderboard,
 * upload a best score after asking for a name, and build share links. They also check that a
 * player whose stored coins or best score were edited is refused. Scores are seeded by calling the
 * server directly.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The leaderboard, the upload, sharing and the anti-cheat checks against the stand-in scores server,
// which the game reaches through the http_proxy setting.
public class OnlineTests : Game
{
	readonly ScoresServer.Server server = new ScoresServer.Server(0);

	public OnlineTests()
	{
		server.Start();
		server.Images["deathpipe"] = "http://img.example/deathpipe.png";
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
	}

	public override void Dispose()
	{
		server.Stop();
		base.Dispose();
	}

	/// <summary>
	/// Binds a loopback listener to a free port and stops it at once, so the proxy points at a port
	/// nothing listens on and requests through it fail to connect.
	/// </summary>
	static void ServerDown()
	{
		var closed = new TcpListener(System.Net.IPAddress.Loopback, 0);
		closed.Start();
		int port = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
	}

	/// <summary>
	/// Goes straight to the server with the proxy turned off and waits for the reply, using a fixed
	/// hash and version.
	/// </summary>
	void Submit(string name, int score) =>
		new HttpClient(new HttpClientHandler { UseProxy = false }).GetStringAsync("http://127.0.0.1:" + server.Port + "/adduserstats.php?game=deathpipe&name=" + name + "&score=" + score + "&ver=1&hash=h").Wait();

	string Info => Host.Find("Menu/Scores/Leaderboard/Info").GetComponent<UnityEngine.UI.Text>().text;
	string Row(int i) => Run("show Menu/Scores/Leaderboard/Content/Row" + i.ToString("00"));
	string Upload => Host.Find("Menu/Scores/UploadWindow/Panel/Message").GetComponent<UnityEngine.UI.Text>().text;

	void OpenScores() => Run("call Menu HideScreen @Menu/Main", "call Menu ShowScreen @Menu/Scores", "call Menu SetMenuState 5", "frames 30");

	/// <summary>
	/// Sets the score and lets Sys.SaveScore store it as the best score that Send and sharing read.
	/// </summary>
	void BestScore(int score)
	{
		Globals.score = score;
		Sys.SaveScore();
	}

	[Fact]
	public void TheLeaderboardFillsFromTheServerOrSaysItCannot()
	{
		Submit("Ann", 5000);
		Submit("Bob", 7000);
		Launch();
		OpenScores();
		// Both scores were sent today, so every period lists Bob at 7000 above Ann.
		foreach (string period in new[] { "today", "month", "alltime" })
		{
			Run("call Menu GetScoresDataUI " + period);
			// Info reads loading until the next frame, when the reply has come and Info is
			// cleared.
			Assert.Equal(Lang.strLoading, Info);
			Run("frames 1");
			Assert.Equal("", Info);
			Assert.Contains("\"   1.      Bob\"", Row(0));
			Assert.Contains("\"7000\"", Row(0));
			Assert.Contains("\"   2.      Ann\"", Row(1));
		}
		ServerDown();
		Run("call Menu GetScoresDataUI today", "frames 1");
		Assert.Equal(Lang.strConnectionFiled, Info);
		Assert.DoesNotContain("Bob", Row(0));
		// nameChanged 1 lets the upload start without the name prompt that a new player gets in
		// the next test.
		Globals.nameChanged = 1;
		Run("call Menu PostScoresDataUI", "frames 2", "call Menu UploadConfirmHide");
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
		Run("call Menu GetScoresDataUI month");
		Assert.Equal(Lang.strLoading, Info);	// the download that closing the upload window started again is stopped
		Run("frames 1");
		Assert.Contains("Bob", Row(0));
		Assert.Empty(errors);
	}

	[Fact]
	public void SendingAsksANewPlayerForANameThenUploadsTheBestScore()
	{
		Launch();
		BestScore(4321);
		OpenScores();
		Assert.True(Globals.menu.btnSend.interactable);
		Run("call Menu PostScoresDataUI", "frames 30");
		Assert.True(Host.Find("Menu/NameConfirm").activeSelf);
		// An empty name keeps "Player", and Escape then closes the prompt without sending.
		Run("type ", "frames 2");
		Assert.Equal("Player", Globals.playerName);
		Assert.Contains("\"Player\"", Run("show Menu/NameConfirm/Name"));
		Run("key Escape", "frames 30");
		Assert.False(Host.Find("Menu/NameConfirm").activeSelf);

		// Typing Zed confirms the name and starts the upload, which reads uploading until the next
		// frame.
		Run("call Menu PostScoresDataUI", "frames 30", "type Zed");
		Assert.Equal(Lang.strUploading, Upload);
		Run("frames 1");
		Assert.Equal(Lang.strUploadComplete, Upload);
		Assert.Equal("Zed", Globals.playerName);
		// The sent 4321 is recorded and Send turns off.
		Assert.Equal(4321, Globals.lastSendedScore);
		Assert.False(Globals.menu.btnSend.interactable);
		Assert.Contains(new System.Collections.Generic.KeyValuePair<string, int>("Zed", 4321), server.Best("deathpipe", "today"));

		Run("call Menu UploadConfirmHide", "frames 30");
		BestScore(5000);
		ServerDown();
		Run("call Menu PostScoresDataUI", "frames 2");
		Assert.Equal(Lang.strUploadFiled, Upload);
		Assert.Empty(errors);
	}

	[Fact]
	public void SharingOpensTheUrlsWithTheBestScore()
	{
		Launch();
		BestScore(1234);
		Run("call Menu ShareFacebook", "frames 1", "call Menu ShareVk", "frames 1", "call Menu ShareTwitter", "call Menu OpenURL http://www.examplestudio.example");
		string[] urls = log.Where(l => l.StartsWith("Application.OpenURL: ")).ToArray();
		// The picture comes from the server's image entry for the game, escaped as a query value.
		// The score 1234 appears as 1+234, which is the normalized "1 234" with its space encoded.
		string picture = Uri.EscapeDataString("http://img.example/deathpipe.png");
		Assert.StartsWith("Application.OpenURL: http://www.facebook.com/dialog/feed?app_id=", urls[0]);
		Assert.Contains("picture=" + picture, urls[0]);
		Assert.Contains("1+234", urls[0]);
		Assert.StartsWith("Application.OpenURL: http://vk.com/share.php?", urls[1]);
		Assert.Contains("image=" + picture, urls[1]);
		Assert.StartsWith("Application.OpenURL: http://twitter.com/intent/tweet?text=I+scored+1+234+points", urls[2]);
		Assert.Equal("Application.OpenURL: http://www.examplestudio.example", urls[3]);
		Assert.Empty(errors);
	}

	[Fact]
	public void TamperedCoinsOrBestScoreFlagThePlayerWhoseScoresAreThenRefused()
	{
		Submit("Ann", 5000);
		Launch();
		BestScore(900);
		// The coins are written straight into the preferences. The next launch still shows ch at
		// 0, which becomes 1 only once a run starts.
		PlayerPrefs.SetInt("PlayerCoins", 99999);
		Launch();
		Assert.Equal(0, Globals.ch);
		Play();
		Assert.Equal(1, Globals.ch);
		Run("call GameController StopGame", "frames 30");
		OpenScores();
		Run("call Menu GetScoresDataUI alltime");
		// After that the leaderboard and the upload both fail, and the 900 does not reach the
		// server.
		Assert.Equal(Lang.strConnectionFiled, Info);
		Globals.nameChanged = 1;
		Run("call Menu PostScoresDataUI", "frames 2");
		Assert.Equal(Lang.strUploadFiled, Upload);
		Assert.DoesNotContain(server.Best("deathpipe", "alltime"), p => p.Value == 900);

		// A best score edited the same way leaves ch at 1 through the relaunches.
		PlayerPrefs.SetInt("PlayerBestScore", 50000);
		Launch();
		Launch();
		Assert.Equal(1, Globals.ch);	// and still at the launch after
	}

	[Fact]
	public void TheOnGuiScoresFetchSwitchPeriodsAndSendWithANameFirst()
	{
		Submit("Ann", 5000);
		Launch(gui: true);
		BestScore(2500);
		// Clicking scores fetches the board, and clicking today fetches again, so a score added
		// between the two shows up.
		Click("scores.texNormal");
		Assert.True(Drawn("Ann"));
		Submit("Cid", 9000);
		Click("today.texNormal");
		Assert.True(Drawn("Cid"));
		Click("send.texNormal");
		Run("type Dee");
		// uploadingScoreState is 1 while sending and 2 once done, when the completed texture is
		// drawn and the name is saved.
		Assert.Equal(1, Globals.uploadingScoreState);
		Run("frames 30");
		Assert.Equal(2, Globals.uploadingScoreState);
		Assert.Contains(Run("gui").Split('\n'), l => l.StartsWith("texture uploadingComp.texture"));
		Assert.Equal("Dee", PlayerPrefs.GetString("PlayerName"));
		Assert.Contains(new System.Collections.Generic.KeyValuePair<string, int>("Dee", 2500), server.Best("deathpipe", "today"));
		Click("okWhite.texNormal");
		Assert.True(Drawn("Dee"));

		// After a best score is edited in the preferences, the launch sets ch to 1, and pressing
		// send leaves bestScore at 0.
		PlayerPrefs.SetInt("PlayerBestScore", 99999);
		Launch(gui: true);
		Assert.Equal(1, Globals.ch);
		Click("scores.texNormal");
		Click("send.texNormal");
		Assert.Equal(0, Globals.bestScore);
		Assert.Empty(errors);
	}
}
