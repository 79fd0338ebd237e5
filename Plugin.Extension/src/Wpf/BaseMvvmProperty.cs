namespace Plugin.Extension.Wpf
{
	using System;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Базовый класс, обеспечивающий механизм уведомления об изменении имущества.
	/// Предназначен служить основой для других классов.
	/// </summary>
	public abstract class BaseMvvmProperty : INotifyPropertyChanged, IDisposable
	{
		/// <summary>
		/// Признак того, что объект уже освобождён.
		/// </summary>
		private bool _disposed = false;
		
		#region INotifyPropertyChanged
		/// <summary>
		/// Событие обращается, когда значение свойства в этом объекте изменилось.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Уведомляет об изменениях объект фреймворка привязки элементов WPF,
		/// чтобы он знал, что нужно обновить.
		/// Реализация из-за INotifyPropertyChanged-интерфейса.
		/// </summary>
		/// Выдает PropertyChanged-события.
		/// <param name="propertyName">Название свойства для уведомления об изменении.</param>
		private void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// A local copy keeps an unsubscribe between the null check and the calls from
			// affecting this raise.
			var eventHandler = PropertyChanged;
			if (eventHandler == null)
				return;

			var delegates = eventHandler.GetInvocationList();
			var propertyChangedArgs = new PropertyChangedEventArgs(propertyName);

			foreach (var @delegate in delegates)
			{
				// Handlers owned by a WPF object run on that object's dispatcher thread, and
				// Invoke waits for them. Other handlers run on the calling thread.
				var dispatcherObject = @delegate.Target as System.Windows.Threading.DispatcherObject;
				if (dispatcherObject != null)
					dispatcherObject.Dispatcher.Invoke(@delegate, this, propertyChangedArgs);
				else
					@delegate.DynamicInvoke(this, propertyChangedArgs);
			}
		}
		#endregion

		#region Set
		/// <summary>
		/// Проверяет, отличается ли значение, которое будет установлено для свойства,
		/// и выполняет автоматическое уведомление, если значение отличается
		/// чем текущее.
		/// </summary>
		/// <typeparam name="T">Тип значения свойства.</typeparam>
		/// <param name="field">Поле для свойства.</param>
		/// <param name="value">Значение свойства.</param>
		/// <param name="propertyName">Имя свойства.</param>
		protected virtual bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			// object.Equals treats two nulls as equal and uses the type's override when there is
			// one. An unchanged value raises no event.
			if (!Equals(field, value))
			{
				field = value;
				OnPropertyChanged(propertyName);
				return true;
			}

			return false;
		}
		#endregion

		#region Disposable Pattern
		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			// This only sets the flag. Repeat calls and disposing == false do nothing. Derived
			// classes release their own resources in overrides.
			if (!disposing || _disposed)
				return;
			
			_disposed = true;
		}
		#endregion
	}
}
