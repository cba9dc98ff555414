/*
 * Declares initialize, finalize and poll hooks plus an IsExit stop flag.
 */
namespace SDK.Controller
{
    public interface IController
    {
        //停止标志
        bool IsExit
        {
            get;
        }

        void OnInitialize();

        void OnFinalize();

        void OnPoll();
    }
}
