/// <summary>
/// Something the player acts on with the interact key.
/// </summary>
public interface IInteractable
{
    void Interactive();
}
