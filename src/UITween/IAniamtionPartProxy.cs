/*
 * Contract for an animated part: query whether it is open, toggle it, and get or set its duration.
 */
namespace UITween
{
	public interface IAniamtionPartProxy
	{
		bool IsObjectOpened();
		void ChangeStatus();
		void SetAniamtioDuration(float duration);
		float GetAnimationDuration();
	}
}
