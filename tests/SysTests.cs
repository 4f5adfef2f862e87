/*
 * Checks the static helpers in Sys and MD5 by calling each with fixed inputs and comparing against
 * expected results; the tests share no state and can run in any order.
 */
using UnityEngine;
using Xunit;

public class SysTests
{
	[Fact]
	public void ScoreTextsAreGroupedAndTimed()
	{
		Assert.Equal("1 234 567", Sys.NormalizeTextScore("1234567"));
		Assert.Equal("123", Sys.NormalizeTextScore("123"));
		// 65.5 seconds reads as 1 minute, 5 seconds and 50 hundredths.
		Assert.Equal("01:05:50", Sys.ScoreString(65.5f));
	}

	[Fact]
	public void AnglesStepAndTurnIntoVectors()
	{
		Assert.Equal(45f, Sys.StepAngle(47f, 5f));
		// -370 wraps by 360 to -10, which is already a multiple of 5.
		Assert.Equal(-10f, Sys.StepAngle(-370f, 5f));
		// An angle of 90 is expected to give the +x axis.
		Vector2 v = Sys.AngleToVector2(90);
		Assert.Equal(1f, v.x, 4);
		Assert.Equal(0f, v.y, 4);
	}

	[Fact]
	public void ColoursComeFromHsvAndBytes()
	{
		Color c = Sys.HSV(1 / 3f, 1, 1);
		Assert.Equal(new Color(0, 1, 0), c);
		Assert.Equal(new Color(1, 1, 1), Sys.HSV(0.5f, 0, 1));
		Assert.Equal(new Color(1, 0.5f, 0, 1), Sys.RGB(255, 127.5f, -3));
		Assert.Equal(0.5f, Sys.RGBA(0, 0, 0, 127.5f).a);
	}

	[Fact]
	public void PointsAreInsideTrianglesOrNot()
	{
		Vector2 a = new Vector2(0, 0), b = new Vector2(10, 0), c = new Vector2(0, 10);
		Assert.True(Sys.PointInTriangle(new Vector2(2, 2), a, b, c));
		// (8,8) lies beyond the hypotenuse x + y = 10, so it is outside.
		Assert.False(Sys.PointInTriangle(new Vector2(8, 8), a, b, c));
	}

	[Fact]
	public void SmallHelpersGiveTheirResults()
	{
		Assert.Equal(5f, Sys.SmoothLerp(0, 10, 0.5f), 4);
		// A t past 1 is expected to stop at the end value.
		Assert.Equal(10f, Sys.SmoothLerp(0, 10, 2));
		Assert.Equal(1, Sys.BoolToInt(true));
		Assert.True(Sys.IntToBool(1));
		Assert.False(Sys.IntToBool(0));
		var list = new UnityScript.Lang.Array();
		list.Push("a");
		list.Push(2);
		Assert.Equal(new object[] { "a", 2 }, (object[])Sys.CopyArray(list).ToBuiltin(typeof(object)));
		Assert.Contains(Sys.RandomSign(), new[] { -1, 1 });
	}

	[Fact]
	public void Md5IsLowercaseHex()
	{
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5.MD5Sum("abc"));
		Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", MD5.MD5Sum(""));
	}
}
