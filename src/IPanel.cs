public interface IPanel
{
    bool IsActive { get; }

    void OnShow();
}
