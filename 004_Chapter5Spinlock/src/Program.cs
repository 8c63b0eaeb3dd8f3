using System.Threading;

namespace Chapter5.Spinlock
{
    class Program
    {
        static SpinLock MySpinLock = new SpinLock();

        static void Main(string[] args)
        {
            bool lockTaken = false;
            try
            {
                // Enter sets lockTaken to true only once the lock is held, so an exception during
                // acquisition leaves it false.
                MySpinLock.Enter(ref lockTaken);
            }
            finally
            {
                if (lockTaken)
                    MySpinLock.Exit();
            }
        }
    }
}
