using System;
using System.Windows;
using System.Threading;
using System.Windows.Threading;
using GartaFen.Base.Helpers;

/// <summary>
/// Single shared instance; Initialize must run before dispatching happens, otherwise every call
/// runs inline on the calling thread.
/// </summary>
public sealed class UiThreadInvoker : ThreadInvoker
{
    private Dispatcher dispatcher;

    private UiThreadInvoker()
    { }

    /// <summary>Retorna a instância da classe.</summary>
    /// <returns>Instância da classe.</returns>
    public static UiThreadInvoker GetInstance()
    {
        return SharedInstanceHolder.Shared;
    }

    /// <summary>Inicializa a classe.</summary>
    public void Initialize(Dispatcher dispatcher)
    {
        this.dispatcher = dispatcher;
        // Registers this instance with ThreadInvoker so shared code reaches the WPF dispatcher
        // through it.
        ThreadInvoker.Instance.Init(this);
    }

    /// <inheritdoc cref="IThreadInvoker"/>
    public override void RunByUiThread(Action action)
    {
        // Se existir o elemento, fazer o despache na thread da UI.
        if (this.dispatcher != null && this.dispatcher.Thread != Thread.CurrentThread)
        {
            // Fire-and-forget: the caller continues before the action runs, and exceptions surface
            // on the UI thread.
            this.dispatcher.BeginInvoke(action, DispatcherPriority.Normal);
        }
        else
        {
            // Executar sem despache.
            action();
        }
    }

    /// <inheritdoc cref="IThreadInvoker"/>
    public override T RunByUiThread<T>(Func<T> func)
    {
        // Se existir o elemento, fazer o despache na thread da UI.
        if (this.dispatcher != null && this.dispatcher.Thread != Thread.CurrentThread)
        {
            // Blocks the caller until the function has run on the UI thread and returns its value.
            return (T)this.dispatcher.Invoke(DispatcherPriority.Normal, func);
        }

        // Executar sem despache.
        return func();
    }

    /// <summary>Deixa a thread atual em espera até que todas as mensagens da thread da UI sejam executadas.</summary>
    public void PumpMessages()
    {
        // Uses the current thread's dispatcher, so calling it from the UI thread drains queued
        // work above Background priority before returning.
        if (this.dispatcher == null)
            return;

        // Cria um frame de despache.
        var frame = new DispatcherFrame();

        // Despacha o fechamento do frame como operação de baixa prioridade.
        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(obj =>
        {
            // Fecha o frame.
            ((DispatcherFrame)obj).Continue = false;
            return null;
        }), frame);

        // Espera até as mensagens do dispatchador serem processadas.
        Dispatcher.PushFrame(frame);
    }

    private class SharedInstanceHolder
    {
        internal static readonly UiThreadInvoker Shared = new UiThreadInvoker();
    }
}
