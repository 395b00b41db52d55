using UnityEngine;
using Xunit;

public class MovingPartsTests
{
	[Fact]
	public void MoveObjectOnXPingPongsBetweenItsPoints()
	{
		World.Reset();
		MoveObjectOnX mover = World.Add<MoveObjectOnX>("Platform", 0, 0, 0);
		mover.fLowPoint = 0;
		mover.fHighPoint = 2;
		mover.fMoveSpeed = 6;
		World.Frames(25);
		Assert.InRange(mover.transform.position.x, 1.4f, 1.6f);
		World.Frames(20);
		Assert.InRange(mover.transform.position.x, 0.3f, 0.6f);
	}
}
