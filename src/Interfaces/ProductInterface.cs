/*
 * Generic contract for looking up a product id by reference.
 */
namespace EcommerceTray.Interfaces
{
    public interface ProductInterface<T>
    {
        long GetProductByReference(long id);
    }
}
