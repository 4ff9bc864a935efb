using DrataVio.Model;

namespace DrataVio.ViewModel
{
    /// <summary>
    /// The STU page is a web view; only its busy overlay binds here (IsBusy).
    /// </summary>
    public class STUViewModel : BaseViewModel
    {
    }
}
