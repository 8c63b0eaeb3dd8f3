using System.Threading;

namespace Chapter5.Spinlock
{
    class Program
    {
        static System.Threading.SpinLock MySpinLock = new SpinLock();

        static void Main(string[] args)
        {
            bool flag = false;
            try
            {
                // Enter sets flag to true only once the lock is held, so an exception during
                // acquisition leaves it false.
                MySpinLock.Enter(ref flag);
            }
            finally
            {
                if (flag)
                    MySpinLock.Exit();
            }
        }
    }
}
