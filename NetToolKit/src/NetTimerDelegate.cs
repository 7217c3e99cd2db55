/*
 * Wraps a Windows Forms timer so that each Tick invokes one parameterless callback, stored in a
 * public field the caller can set or replace at any time. StartTimer stops the timer, sets the
 * interval and restarts it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace NetToolKit
{
    // 可接受delegate的timer（可以从该类继承）
    [ToolboxItem(false)]
    public class NetTimerDelegate : System.Windows.Forms.Timer
    {
        public NotifyTimerDelegate callbackNotifyTimer = null;	// 该定时器的代理（delegate）

        public NetTimerDelegate() : base()
        {
            Tick += new EventHandler(TimerEventProcessor);  // 增加对时间的响应
        }

        //启动当前定时器
        public void StartTimer(int interval)
        {
            StopTimer();
            Interval = interval;
            Start();
        }

        //关闭当前定时器
        public void StopTimer()
        {
            Stop();
        }

        //事件响应
        private void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            // Ticks that arrive while no callback is set do nothing.
            if (callbackNotifyTimer != null)
            {
                callbackNotifyTimer();//调用自定义的动作
            }
        }

        // 响应消息的delegate
        public delegate void NotifyTimerDelegate();
    }
}
