/// <summary>
/// A 3D object that TouchMap's tap raycast can click.
/// </summary>
public interface IClick
{
    void OnClick();
}
