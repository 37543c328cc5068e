// Stand-in for the gallery asset's IClickEventListener: the mark of a component that takes clicks (the game's code never calls through it).
public interface IClickEventListener
{
}
