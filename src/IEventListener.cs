/// <summary>
/// Something that registers its event listeners in AddListener and drops them in RemoveListener.
/// </summary>
public interface IEventListener
{
    void AddListener();
    void RemoveListener();
}
