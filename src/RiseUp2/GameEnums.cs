/*
 * Game mode, status and obstacle type; show prints the first two.
 */
namespace Gartaro.RiseUp2 {
	public enum GameMode {
		EndLess,
		Challenge
	}

	public enum GameStatus {
		WaitingStart,
		Playing,
		Pausing,
		EndedWithContinue,
		EndedWithGiveUp
	}

	public enum ObstacleType {
		Dynamic,
		UnMovable
	}
}
