/*
 * Builds each component on bare GameObjects, advances time with UnityHost and checks the resulting
 * state; no game is started.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The global components: the singleton base, the scrolling text of the more games window and the
// DOTween demos.
public class SharedComponentsTests : EngineTest
{
	[Fact]
	public void ASecondCopyOfASingletonDestroysItself()
	{
		AnalyticsManager first = new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
		AnalyticsManager second = new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
		UnityHost.Step();
		Assert.Same(first, AnalyticsManager.Instance);
		// A destroyed Unity object equals null only through Unity's == overload, so Assert.True(x
		// == null) is used rather than Assert.Null, which checks the reference.
		Assert.True(second == null);
	}

	[Fact]
	public void ATextWiderThanItsPanelScrollsAfterAPauseAndStartsAgain()
	{
		GameObject panel = new GameObject("Panel");
		// The panel stays inactive while it is built, so the scroll component starts only once the
		// label and sizes are in place.
		panel.SetActive(false);
		panel.AddComponent<RectTransform>().sizeDelta = new Vector2(100f, 20f);
		BMG_ScrollText scroll = panel.AddComponent<BMG_ScrollText>();
		GameObject label = new GameObject("Label");
		label.transform.SetParent(panel.transform);
		Text text = label.AddComponent<Text>();
		text.horizontalOverflow = HorizontalWrapMode.Overflow;
		// The label is 300 wide against a 100 wide panel, so its text overflows and has to scroll.
		label.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 20f);
		label.AddComponent<ContentSizeFitter>();
		panel.SetActive(true);

		// Still at the start after 1.5 s, moving by 2.5 s, and back at 0 within 30 s as it starts
		// again.
		UnityHost.Run(1.5f);
		// The test never adds this ScrollRect; it comes with the scroll text component.
		ScrollRect scrollRect = panel.GetComponent<ScrollRect>();
		Assert.Equal(0f, scrollRect.horizontalNormalizedPosition);
		UnityHost.Run(1f);
		Assert.True(scrollRect.horizontalNormalizedPosition > 0f);
		Assert.True(UnityHost.RunUntil(() => scrollRect.horizontalNormalizedPosition == 0f, 30f));
	}

	[Fact]
	public void TheSequenceDemoMovesRotatesAndScalesItsTargetThereAndBackFourTimes()
	{
		Transform target = new GameObject("Cube").transform;
		Sequences demo = new GameObject("Sequences").AddComponent<Sequences>();
		demo.target = target;
		// After 2 s the target is at its far point: x 4, y 2, scale 0.2 and turned 135 degrees
		// about y, compared through the quaternion's y part.
		UnityHost.Run(2f);
		Assert.Equal(4f, target.position.x, 3);
		Assert.Equal(2f, target.position.y, 3);
		Assert.Equal(0.2f, target.localScale.y, 3);
		Assert.Equal(Quaternion.Euler(new Vector3(0f, 135f, 0f)).y, target.rotation.y, 3);

		UnityHost.Run(2f);
		Assert.Equal(0f, target.position.x, 3);
		Assert.Equal(0f, target.position.y, 3);
		// By 8.2 s all loops have ended, with the target at rest at the origin, at full scale and
		// with no rotation.
		UnityHost.Run(4.2f);
		Assert.Equal(0f, target.position.x, 3);
		Assert.Equal(0f, target.position.y, 3);
		Assert.Equal(1f, target.localScale.y, 3);
		Assert.Equal(1f, target.rotation.w, 3);
	}

	[Fact]
	public void TheBasicsDemoMovesBothCubesBackAndForthForever()
	{
		Basics demo = new GameObject("Basics").AddComponent<Basics>();
		demo.cubeA = new GameObject("CubeA").transform;
		demo.cubeB = new GameObject("CubeB").transform;
		foreach (float seconds in new[] { 1f, 1f, 9f })
		{
			UnityHost.Run(seconds);
			// At odd whole seconds the cubes are at their far points and at even ones at zero, so
			// after 1, 2 and 11 s that is far, zero, far.
			Vector3 expected = Mathf.RoundToInt(Time.time) % 2 == 1 ? new Vector3(-2, 2, 0) : Vector3.zero;
			Assert.Equal(expected.x, demo.cubeA.position.x, 3);
			Assert.Equal(expected.y, demo.cubeB.position.y, 3);
		}
	}
}
