/// <summary>
/// Callers check AvailableForSelection before calling Use or Reserve.
/// </summary>
public interface ISelectable {
    void Use(); //For HandPanelEntry, locks in the selection of the card 
    void Reserve(); //For HandPanelEntry, locks in the transmission of the card
    bool AvailableForSelection(); //Is this card or card location able to be selected right now
}
