/*
 * Base class for objects that report property changes. A derived setter calls
 * RaisePropertyChangedEvent, which wraps the property name in event args. It hands them to the
 * virtual OnPropertyChanged, which invokes the PropertyChanged subscribers with this as sender.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Modeling
{
    /// <summary>
    ///  通知を表します。
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public abstract class Notifying
    {
        /// <summary>
        ///  要素の変更イベントを取得または設定する。
        /// </summary>
        public event NotifyingPropertyChangedEventHandler PropertyChanged; // protected 化不可

        /// <summary>
        ///  要素の変更イベントを発生させる。
        /// </summary>
        /// <param name="name">要素名</param>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        protected void RaisePropertyChangedEvent([CallerMemberName] string name = "PropertyName")
        {
            // When called without an argument, CallerMemberName supplies the calling member's
            // name. A null name can only come from an explicit argument.
            if (name is null)
            {
                throw new ParameterException(nameof(name), name);
            }

            OnPropertyChanged(new NotifyingPropertyChangedEventArgs(name));
        }

        /// <summary>
        ///  要素の変更イベントを発生させる。
        /// </summary>
        /// <param name="args">発生引数</param>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        protected virtual void OnPropertyChanged(NotifyingPropertyChangedEventArgs args)
        {
            if (args is null)
            {
                throw new ParameterException(nameof(args), args);
            }

            // With no subscribers nothing happens. An override of this method that does not call
            // the base stops the event from being raised.
            PropertyChanged?.Invoke(this, args);
        }

        /// <summary>
        ///  デバッガ表示文字列を取得する。
        /// </summary>
        /// <returns>文字列</returns>
        private string GetDebuggerDisplay()
        {
            return this.GetDebugName();
        }
    }
}
