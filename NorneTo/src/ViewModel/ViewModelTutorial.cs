using NorneTo.Helpers;
using System.Collections.Generic;

namespace NorneTo.ViewModel
{ 
    public class ViewModelTutorial
    {
        private List<PageTutorial> pages;

        public List<PageTutorial> Pages
        {
            get { return pages; }
            set { pages = value; }
        }

        public ViewModelTutorial()
        {
            Pages = new List<PageTutorial>();
            // Pages keeps the order of these calls. Each Image path points into the NorneTo
            // assembly's resources, so every png must be built into that assembly.
            Pages.Add(new PageTutorial() { Name = "menu", Image = "/NorneTo;component/Tutorial/menu.png" });
            Pages.Add(new PageTutorial() { Name = "semaforo", Image = "/NorneTo;component/Tutorial/semaforo.png" });
            Pages.Add(new PageTutorial() { Name = "abcd", Image = "/NorneTo;component/Tutorial/abcd.png" });
            Pages.Add(new PageTutorial() { Name = "yes-no", Image = "/NorneTo;component/Tutorial/yes-no.png" });
            Pages.Add(new PageTutorial() { Name = "numeros", Image = "/NorneTo;component/Tutorial/numeros.png" });
            Pages.Add(new PageTutorial() { Name = "texto", Image = "/NorneTo;component/Tutorial/texto.png" });
        }
    }
}
