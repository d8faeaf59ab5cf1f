// Stand-in for the Windows Phone Toolkit's LockablePivot (Microsoft.Phone.Controls): a pivot that
// the app can lock on its shown item.
namespace Microsoft.Phone.Controls
{
    public partial class LockablePivot : Pivot
    {
        public bool IsLocked { get; set; }
    }
}
