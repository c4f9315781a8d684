/*
 * Hosts one frame per test type inside a tab control and locks tab switching while a question is
 * in progress. testUrl and setSelectedTab, called from outside, choose a tab by casting a
 * TestsTypes value to its index. The selection handler then records that tab and sets
 * SignalRManager.Instance.bloqueado. While preguntaEnCurso is true, the mouse preview handler and
 * the selection handler keep the user on that tab. When no question is running, changing tab
 * resets the pressed key and the LED state on a worker thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WcfServiceLibraryBackLED;
using NorneTo.ViewModel;

namespace NorneTo.View
{
    /// <summary>
    /// Interaction logic for TestMode.xaml
    /// </summary>
    public partial class TestMode : Page
    {
        #region variables
        /// <summary>
        /// Each value is used directly as a TestSelector tab index, so the enum order must match
        /// the tab order; for example, url = 5 selects the sixth tab.
        /// </summary>
        public enum TestsTypes
        {
            Semaforo = 0,
            ABCD = 1,
            YesNo = 2,
            FreeAnswer = 3,
            _0_10 =4,
            url = 5
        }
        /// <summary>
        /// Lazily created shared page for Instance, built with double-checked locking on syncRoot.
        /// The constructor is still public, so new TestMode() creates separate instances that
        /// Instance does not track.
        /// </summary>
        private static volatile TestMode instance;
        private static object syncRoot = new Object();
        #endregion
        /// <summary>
        /// Retorna la instancia de TestMode
        /// </summary>
        public static TestMode Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new TestMode();
                    }
                }
                return instance;
            }
        }

        


        /// <summary>
        /// Tab recorded when a question starts; both handlers compare against it to decide which
        /// tab may stay selected.
        /// </summary>
        private TabItem selectedItem = null;

        public TestMode()
        {
            InitializeComponent();
            // All six frames get their pages here, once for each TestMode instance.
            Frame_Semaforo.Navigate(new TestSemaphore());
            Frame_YesNo.Navigate(new TestYesNo());
            Frame_ACBD.Navigate(new TestAbcd());
            Frame_0_10.Navigate(new Test0to10());
            Frame_FreeText.Navigate(new TestFreeText());
            Frame_webview.Navigate(new TestWebView());

        }

        #region navegar por la app

        /// <summary>
        /// Carga una nueva página de TestWebview en el tab seleccionado. Si el browser estaba abierto
        /// y había un evaluando el disponible se cierra y se comienza el nuevo
        /// </summary>
        /// <param name="_url"></param>
        public void testUrl(string _url, TestsTypes type)
        {
            // A new TestWebView for the given url replaces the current page. Removing the back
            // entry drops the previous page from the frame's journal, so it cannot be navigated
            // back to.
            Frame_webview.Navigate(new TestWebView(_url));
            if (Frame_webview.CanGoBack)
            {
                
                Frame_webview.RemoveBackEntry();
            }
            // Clearing bloqueado before setting preguntaEnCurso and the index lets the
            // SelectionChanged raised by the index change record this tab as the locked one.
            SignalRManager.Instance.bloqueado = false;
            SignalRManager.Instance.preguntaEnCurso = true;
            this.TestSelector.SelectedIndex = (int)type;
        }

        /// <summary>
        /// Cambia la página selecionada en el tabcontrol principal 
        /// </summary>
        /// <param name="type"></param>
        public void setSelectedTab(TestsTypes type)
        {
            SignalRManager.Instance.bloqueado = false;
            // Only the lock is cleared; whether the new tab then gets locked depends on the
            // preguntaEnCurso value left by earlier calls.
            this.TestSelector.SelectedIndex = (int)type;
        }

        private void tabItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ///Si hay una pregunta en curso evitas la selección a menos que la página seleccionada sea la de la pregunta actual
            if (SignalRManager.Instance.preguntaEnCurso && sender != selectedItem)
            {
                
                // Marking the event handled stops the click before the tab control acts on it, so
                // the other tab is not selected.
                e.Handled = true;
            }
            else ((TabItem)sender).Focus();
        }

        private void TestSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (SignalRManager.Instance.preguntaEnCurso)
                {
                    // First selection change after testUrl or setSelectedTab: lock, and remember
                    // the tab that has just been selected.
                    if (!SignalRManager.Instance.bloqueado)
                    {
                        SignalRManager.Instance.bloqueado = true;
                        selectedItem = (TabItem)TestSelector.SelectedItem;
                    }
                    else if (sender != selectedItem) TestSelector.SelectedItem = selectedItem;

                }
                else
                {
                    // No question is running, so the lock stays off and the device state is reset
                    // away from the UI thread.
                    SignalRManager.Instance.bloqueado = false;

                    // The surrounding empty catch covers only the calling thread; an exception
                    // thrown inside this delegate is not caught by it.
                    System.Threading.Thread t = new System.Threading.Thread(delegate ()
                    {
                        // A pressed Exit key is left unchanged. Any other value is cleared to
                        // EMPTY before the animation stops and the LED contents are emptied.
                        if (ViewModelTestBase.Instance.TeclaPulsada != ServiceHey.Response.Exit)
                        {
                            ViewModelTestBase.Instance.TeclaPulsada = ServiceHey.Response.EMPTY;
                            MainWindow.servicio.PararAnimacion();
                            ViewModelTestBase.Instance.VaciarBackLEDEDU();
                        }
                        

                    });
                    t.Start();
                }
            }
            catch (Exception)
            {
            }
            
        }
        #endregion
    }
}
