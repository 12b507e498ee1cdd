/*
 * DoEvents lets the current dispatcher work through its queue while the calling code waits. It
 * pushes a nested frame and queues an ExitFrame callback at Background priority, so pending work
 * of higher priority runs first; when the callback clears Continue, the frame ends and DoEvents
 * returns.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace StoreMan
{
    public class WpfApplication : Application
    {
        static DispatcherOperationCallback exitFrameCallback = new DispatcherOperationCallback(ExitFrame);
        public static void DoEvents()
        {
            // 创建一个新的DispatcherFrame实例
            DispatcherFrame nestedFrame = new DispatcherFrame();

            // 以Background的优先级传入，这样优先级低于用户界面上的交互操作等
            DispatcherOperation exitOperation =
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
            exitFrameCallback, nestedFrame);
            Dispatcher.PushFrame(nestedFrame);

            // If the frame ended some other way first, the queued exit callback is aborted so it
            // does not run later.
            if (exitOperation.Status != DispatcherOperationStatus.Completed)
            {
                // 如果还没有完成，那么就将其Aborted
                exitOperation.Abort();
            }
        }


        // 结束Nested Pump
        private static Object ExitFrame(Object state)
        {
            DispatcherFrame frame = state as DispatcherFrame;

            frame.Continue = false;
            return null;
        }
    }
}
