/*
 * A WPF pager with First, Previous, Next and Last buttons that leaves the actual loading of a page
 * to its subscribers. Each click sets CurrentPage and raises the matching event with the target
 * page and PageSize, and the handler reports the new total row count through its out parameter.
 * SetBtnState then recomputes TotalPage from that count, enables or greys each button and its
 * icon, and rewrites the page caption. A host calls IntialControl with the values of its first
 * load before the buttons are used, and a click whose event has no subscriber leaves the page
 * unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace PluginCtrl
{
    /// <summary>
    /// 翻页事件委托：page 为目标页，处理方返回新的总条数
    /// </summary>
    public delegate void ButtonClickHandle(int page, int pageSize, out int totalCount);

    /// <summary>
    /// ucDataPager.xaml 的交互逻辑
    /// </summary>
    public partial class ucDataPager : UserControl
    {
        /// <summary>
        /// One-based page number shown in the caption; Previous and Next move it by one before
        /// raising their events, and SetBtnState disabling them at the ends is what keeps clicks
        /// inside 1..TotalPage.
        /// </summary>
        public int CurrentPage
        {
            get { return m_CurrentPage; }
            set { m_CurrentPage = value; }
        }
        /// <summary>
        /// Derived by SetBtnState from the last reported row count and recomputed on every page
        /// change.
        /// </summary>
        public int TotalPage { get; set; }
        /// <summary>
        /// Stored by IntialControl; the button handlers pass the count they receive straight to
        /// SetBtnState without writing it here.
        /// </summary>
        public int TotalCount
        {
            get { return m_TotalCount; }
            set { m_TotalCount = value; }
        }

        public int PageSize
        {
            get { return m_PageSize; }
            set { m_PageSize = value; }
        }

        /// <summary>
        /// Each event is raised with the page to load; if several handlers subscribe, the pager
        /// sees the out value of the last one invoked, as with any multicast delegate.
        /// </summary>
        public event ButtonClickHandle FirstButtonClick;
        public event ButtonClickHandle PreButtonClick;
        public event ButtonClickHandle LastButtonClick;
        public event ButtonClickHandle NextButtonClick;

        private int m_CurrentPage = 1;
        private int m_TotalCount = 1;
        private int m_PageSize = 20;
        /// <summary>
        /// Caption format: {0} is CurrentPage and {1} is TotalPage.
        /// </summary>
        private string m_Info = "第 {0} 页 共 {1} 页";
        public ucDataPager()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Takes page, size and count from the host's first load. First and Previous are disabled
        /// up front, and SetBtnState turns them back on only when page is above 1, so a start on
        /// page 1 leaves them off.
        /// </summary>
        public void IntialControl(int page, int pageSize, int totalCount)
        {
            PageSize = pageSize;
            CurrentPage = page;

            TotalCount = totalCount;

            btnFirst.IsEnabled = false;
            btnPre.IsEnabled = false;

            SetBtnState(totalCount);

        }

        /// <summary>
        /// Ceiling division: 45 rows at 20 per page gives 45/20 = 2 with remainder 5, so 3 pages;
        /// 40 rows gives exactly 2 and 0 rows gives 0. pagesize must be non-zero, or the division
        /// throws DivideByZeroException.
        /// </summary>
        private int CountTotalPage(int totalCount, int pagesize)
        {
            int totalpage = totalCount / pagesize;
            totalpage = totalCount % pagesize > 0 ? totalpage + 1 : totalpage;
            return totalpage;
        }

        /// <summary>
        /// Gives all four buttons the same enabled state and the grey icons in every case;
        /// SetBtnState calls it with false when there is at most one page.
        /// </summary>
        private void SetBtnEnabled(bool flg)
        {
            this.btnFirst.IsEnabled = flg;
            this.btnFirst.IconUrl = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/pagination_first_gray.gif"));

            this.btnLast.IsEnabled = flg;
            this.btnLast.IconUrl = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/pagination_last_gray.gif"));

            this.btnPre.IsEnabled = flg;
            this.btnPre.IconUrl = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/pagination_prev_gray.gif"));

            this.btnNext.IsEnabled = flg;
            this.btnNext.IconUrl = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/pagination_next_gray.gif"));
        }

        /// <summary>
        /// First and Previous are switched off before the event is raised, so a second click can't
        /// start another load of page 1; they stay off if no handler is attached.
        /// </summary>
        private void btnFirst_Click(object sender, RoutedEventArgs e)
        {
            this.btnFirst.IsEnabled = false;
            this.btnPre.IsEnabled = false;

            int total = 0;
            if (FirstButtonClick != null)
            {
                CurrentPage = 1;
                FirstButtonClick(CurrentPage, PageSize,out total);
                SetBtnState(total);
            }
        }

        /// <summary>
        /// The two branches below are exact complements, so every call sets the buttons through one
        /// of them. Example: with TotalPage 3, CurrentPage 3 takes the first branch, enabling First
        /// and Previous and greying Next and Last, while CurrentPage 2 takes the second and enables
        /// all four.
        /// </summary>
        private void SetBtnState(int totalCount)
        {
            TotalPage = CountTotalPage(totalCount, PageSize);

            // With no rows TotalPage is 0, so page 1 lands here, every button is disabled and the
            // caption reads page 1 of 0.
            if (CurrentPage >= TotalPage)//如果当前页大于总页数 按钮不可用
            {
                //如果等于1 都不可用
                if (CurrentPage == 1)
                {
                    SetBtnEnabled(false);
                }
                else
                {
                    this.btnFirst.IsEnabled = true;
                    this.btnFirst.IconUrl = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/pagination_first.gif"));
                    this.btnPre.IsEnabled = true;
                    this.btnPre.IconUrl = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/pagination_prev.gif"));

                    this.btnNext.IsEnabled = false;
                    this.btnNext.IconUrl = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/pagination_next_gray.gif"));
                    this.btnLast.IsEnabled = false;
                    this.btnLast.IconUrl = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/pagination_last_gray.gif"));

                }
            }

            // Pages remain after the current one, so Next and Last are always turned on here;
            // First and Previous depend only on whether this is page 1.
            if (TotalPage > CurrentPage)
            {
                if (CurrentPage == 1)
                {
                    this.btnFirst.IsEnabled = false;
                    this.btnPre.IsEnabled = false;

                    this.btnFirst.IconUrl = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/pagination_first_gray.gif"));
                    this.btnPre.IconUrl = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/pagination_prev_gray.gif"));
                }
                else
                {
                    this.btnPre.IsEnabled = true;
                    this.btnFirst.IsEnabled = true;

                    this.btnFirst.IconUrl = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/pagination_first.gif"));
                    this.btnPre.IconUrl = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/pagination_prev.gif"));
                }

                this.btnNext.IsEnabled = true;
                this.btnLast.IsEnabled = true;
                this.btnNext.IconUrl = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/pagination_next.gif"));
                this.btnLast.IconUrl = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/pagination_last.gif"));
            }

            txtInfo.Text = string.Format(m_Info, CurrentPage, TotalPage);
        }

        /// <summary>
        /// The page is decremented before the handler runs, so the handler receives the page it
        /// must load, and the total it returns drives the new button state.
        /// </summary>
        private void btnPre_Click(object sender, RoutedEventArgs e)
        {
            if (PreButtonClick != null)
            {
                int total = 0;
                CurrentPage -= 1;
                PreButtonClick(CurrentPage, PageSize,out total);
                SetBtnState(total);
            }
        }

        /// <summary>
        /// Same pattern as Previous, one page forward; SetBtnState disables Next on the last page
        /// of the count last reported, which keeps this from asking for a page past TotalPage.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (NextButtonClick != null)
            {
                int total = 0;
                CurrentPage += 1;
                NextButtonClick(CurrentPage, PageSize, out total);
                SetBtnState(total);
            }
        }

        private void btnLast_Click(object sender, RoutedEventArgs e)
        {
            // Next and Last are switched off before the handler runs so repeated clicks don't
            // reload; SetBtnState turns them back on only if pages remain after the new current
            // page.
            this.btnLast.IsEnabled = false;
            this.btnNext.IsEnabled = false;

            if (LastButtonClick != null)
            {
                int total = 0;
                // The handler gets the last page as it was computed before the load, and the
                // pager shows that page; SetBtnState then recomputes the page count from the
                // returned total, so Next and Last come back on if the count has grown.
                CurrentPage = TotalPage;
                LastButtonClick(CurrentPage, PageSize, out total);
                SetBtnState(total);
            }
        }

    }
}
