// Stand-in for Unity's Plane. The game makes no plane (it only names the type in an extension
// method it never calls), so every plane here is Unity's default one: no normal, met by no ray.
namespace UnityEngine
{
    public struct Plane
    {
        // enter is the distance along the ray to the plane: none, so false with enter 0.
        public bool Raycast(Ray ray, out float enter)
        {
            enter = 0f;
            return false;
        }
    }
}
