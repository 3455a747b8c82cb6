using System;

namespace GameModel
{
	/// <summary>
	/// 定义所有主要类的基类, 负责处理释放/销毁
	/// </summary>
	public abstract class DisposeObject : IDisposable
    {
		/// <summary>
		/// 如果设置为true, 这个对象就会被释放掉.
		/// </summary>
		protected bool IsDisposed = false;
		
		/// <summary>
		/// 销毁函数, 由类自己调用
		/// </summary>
		public abstract void Dispose();
	}
}
