/*
 * Runs the main window of a to-do program. A single TaskControl holds tasks, notes and projects,
 * and one of three grids is shown depending on the selected category. On construction the window
 * loads Tasks.xml, fills the category list and puts an icon in the tray. Typing marker characters
 * in txtTask opens a project or priority menu, or a calendar, which append text to the line.
 * AddRecord then stores the line, and task lines are split by AddTask into content, project, note,
 * priority and dates. The notes and projects grids are bound to the store's collections and
 * redrawn with Items.Refresh, while the task grid is rebuilt by RefreshListOfTasks. Adds, category
 * switches and closing write Tasks.xml back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Simple_ToDo.Desktop
{
   /// <summary>
   /// Логика взаимодействия для MainWindow.xaml
   /// </summary>
   public partial class MainWindow : Window
   {

      /// <summary>
      /// Shared store for every handler. The notes and projects grids are bound to its collections,
      /// and the task grid is refilled from its TaskList, filtered by category.
      /// </summary>
      private TaskControl tasks = new TaskControl();
      /// <summary>
      /// Lets ChangeCategorySelection skip exactly one selection change: the first one, raised when
      /// the constructor selects Today. The constructor sets up the grids itself right after that.
      /// </summary>
      private bool firstRun = true;
      /// <summary>
      /// WinForms tray icon; clicking it toggles the window between minimized and shown, and
      /// MyWindow_Closing hides and disposes it.
      /// </summary>
      private System.Windows.Forms.NotifyIcon notifyIcon;

      public MainWindow() {
         InitializeComponent();
         try {
            // Any exception while loading lands in the catch below, and the window still opens.
            tasks.DeserializeFromXml();
         } catch {
            // An unreadable Tasks.xml is kept aside before the next save replaces it.
            if (System.IO.File.Exists("Tasks.xml")) {
               // Passing true overwrites an older Tasks.xml.bak, so only the most recent
               // unreadable file is kept.
               System.IO.File.Copy("Tasks.xml", "Tasks.xml.bak", true);
               MessageBox.Show("Tasks.xml cannot be read. It is kept as Tasks.xml.bak.");
            }
         }
         notifyIcon = new System.Windows.Forms.NotifyIcon();
         notifyIcon.Visible = true;
         notifyIcon.Click += new EventHandler(notifyIcon_Click);
         notifyIcon.Icon = Simple_ToDo.Desktop.Properties.Resources.checkIcon;

         // Adds every integer from 0 through Notes as a category in numeric order, so an item's
         // index in listCategories equals its enum value. The Ctrl+1 to Ctrl+7 shortcuts rely on
         // this.
         for (TaskControl.Categories c = 0; c <= TaskControl.Categories.Notes; c++) {
            listCategories.Items.Add(c);
         }

         listCategories.SelectedItem = TaskControl.Categories.Today;
         // Only the task grid is visible at start, matching the Today category selected above.
         listNotes.Visibility = System.Windows.Visibility.Collapsed;
         listProjects.Visibility = System.Windows.Visibility.Collapsed;
         listTasks.Visibility = System.Windows.Visibility.Visible;
         // The suggestion menu for projects and priorities opens just below the input box.
         contextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
         contextMenu.PlacementTarget = txtTask;
         contextMenu.IsTextSearchEnabled = true;
         txtTask.Focus();
         RefreshListOfTasks();
         // WPF throws if Items is not empty when ItemsSource is set, so both grids are cleared
         // before binding.
         listNotes.Items.Clear();
         listProjects.Items.Clear();
         // Because these grids are bound, the later Items.Refresh calls are enough to show notes
         // and projects added to or removed from the store.
         listNotes.ItemsSource = tasks.NoteList;
         listProjects.ItemsSource = tasks.ProjectList;
      }

      private void RemoveRecord() {

         // Removes the selected item from whichever list matches the current category. Nothing is
         // removed while no row is selected.
         if ((TaskControl.Categories)listCategories.SelectedItem == TaskControl.Categories.Notes) {
            if (listNotes.SelectedItem != null) {
               tasks.RemoveNote(listNotes.SelectedItem.ToString());
               listNotes.Items.Refresh();
            }
         } else if ((TaskControl.Categories)listCategories.SelectedItem == TaskControl.Categories.Projects) {
            if (listProjects.SelectedItem != null) {
               // Yes removes the project together with its tasks, No removes only the project, and
               // Cancel removes nothing. The grids are refreshed in every case.
               MessageBoxResult mbresult = MessageBox.Show("Do you want to delete tasks?", "", MessageBoxButton.YesNoCancel);
               if (mbresult == MessageBoxResult.No) tasks.RemoveProject(listProjects.SelectedItem.ToString());
               else if (mbresult == MessageBoxResult.Yes) tasks.RemoveProjectWithTasks(listProjects.SelectedItem.ToString());
               listProjects.Items.Refresh();
               // The task grid is rebuilt as well, because removing a project's tasks changes the
               // store's TaskList.
               RefreshListOfTasks();
            }
         } else {
            if (listTasks.Items.Count != 0) {
               // The task grid holds its own item list, not a binding, so it is rebuilt from the
               // store after the removal.
               tasks.RemoveTask((Task)listTasks.SelectedItem);
               RefreshListOfTasks();
            }
         }
      }

      #region Events

      private void textChangedEventHandler(object sender, TextChangedEventArgs args) {

         // Marker helpers work only in the task categories; in Notes and Projects the typed text
         // is stored as it stands.
         if ((TaskControl.Categories)listCategories.SelectedItem != TaskControl.Categories.Notes &&
            (TaskControl.Categories)listCategories.SelectedItem != TaskControl.Categories.Projects)
         {
            char ch;
            // For empty text a space stands in, and a space matches none of the markers below.
            if (txtTask.Text.Length == 0)
               ch = ' ';
            else
               ch = txtTask.Text[txtTask.Text.Length - 1];

            // The menu is cleared on every change, so suggestions from an earlier marker never
            // pile up.
            contextMenu.Items.Clear();

            // After a '!' every project name is offered. Clicking one appends it after the marker,
            // and AddTask later reads the text after '!' as the project.
            if (ch == '!')
            {
               List<MenuItem> mitems = new List<MenuItem>();
               for (int i = 0; i < tasks.ProjectList.Count; i++)
               {
                  mitems.Add(new MenuItem());
                  mitems[i].Header = tasks.ProjectList[i];
                  mitems[i].Click += new RoutedEventHandler(contextMenuItem_Click);
                  contextMenu.Items.Add(mitems[i]);
               }
               contextMenu.IsOpen = true;
            } 
            else if (ch == '№')
            {
               List<MenuItem> mitems = new List<MenuItem>();
               // Offers the numbers 0 through the integer value of high. AddTask turns the digit
               // after '№' back into a priority, reading '0' to '3'.
               for (int i = 0; i <= (int)Task.Priorities.high; i++)
               {
                  mitems.Add(new MenuItem());
                  mitems[i].Header = i;
                  mitems[i].Click += new RoutedEventHandler(contextMenuItem_Click);
                  contextMenu.Items.Add(mitems[i]);
               }
               contextMenu.IsOpen = true;
            } 
            else if (ch == ';')
            {
               // Both ';' (start date) and '%' (end date) open the same calendar. btnCalendar
               // appends the chosen value after whichever marker was typed.
               calendar1.Visibility = System.Windows.Visibility.Visible;
               btnCalendar.Visibility = System.Windows.Visibility.Visible;
               calendar1.Focus();
            } 
            else if (ch == '%')
            {
               calendar1.Visibility = System.Windows.Visibility.Visible;
               btnCalendar.Visibility = System.Windows.Visibility.Visible;
               calendar1.Focus();
            }
         }
      }

      private void MyWindow_KeyDown(object sender, KeyEventArgs e) {
         
         // Shortcuts below this block need Control as the only modifier; Ctrl+Shift+1, for
         // example, does nothing.
         if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
         {
            switch (e.Key)
            {
               case Key.D1:
                  // Selects a category by index. Items[6] throws if listCategories holds fewer
                  // than seven entries.
                  listCategories.SelectedItem = listCategories.Items[0];
                  txtTask.Focus();
                  break;
               case Key.D2:
                  listCategories.SelectedItem = listCategories.Items[1];
                  txtTask.Focus();
                  break;
               case Key.D3:
                  listCategories.SelectedItem = listCategories.Items[2];
                  txtTask.Focus();
                  break;
               case Key.D4:
                  listCategories.SelectedItem = listCategories.Items[3];
                  txtTask.Focus();
                  break;
               case Key.D5:
                  listCategories.SelectedItem = listCategories.Items[4];
                  txtTask.Focus();
                  break;
               case Key.D6:
                  listCategories.SelectedItem = listCategories.Items[5];
                  txtTask.Focus();
                  break;
               case Key.D7:
                  listCategories.SelectedItem = listCategories.Items[6];
                  txtTask.Focus();
                  break;
               case Key.Tab:
                  // Ctrl+Tab steps to the next category and wraps from the last index to 0; with
                  // seven items, index 6 goes to 0.
                  if (listCategories.SelectedIndex != listCategories.Items.Count - 1)
                     listCategories.SelectedItem = listCategories.Items[listCategories.SelectedIndex + 1];
                  else
                     listCategories.SelectedItem = listCategories.Items[0];
                  txtTask.Focus();
                  break;
               // Ctrl+U saves Tasks.xml and sends it to the FTP server, Ctrl+D fetches it and
               // loads it. A failure leaves what is on screen as it is.
               case Key.U:
                  try {
                     tasks.SerializeToXml();
                     // The XML is written first, so the upload carries the current state of the
                     // store.
                     SaveAndSync.UploadToFTP();
                  } catch {
                     System.Windows.MessageBox.Show("Error!");
                  }
                  break;
               case Key.D:
                  try {
                     SaveAndSync.DownloadFromFTP();
                     tasks.DeserializeFromXml();
                     // The grids are bound again after loading, so they follow the collections the
                     // store holds now, whether or not loading replaced them.
                     listNotes.ItemsSource = tasks.NoteList;
                     listProjects.ItemsSource = tasks.ProjectList;
                     RefreshListOfTasks();
                  } catch {
                     System.Windows.MessageBox.Show("Error!");
                  }
                  break;
            }
         }
         // F6 is checked apart from the Control block and works with any modifiers.
         if (e.Key == Key.F6) {
            txtTask.Focus();
         }
      }

      /// <summary>
      /// Обработчик события нажатия клавиши в таблицах
      /// </summary>
      private void listKeyDown(object sender, KeyEventArgs e)
      {
         if (e.Key == Key.Space)
         {
            // The index is taken from the grid that raised the key before removal, so the
            // selection can land on the row that moved into the removed row's place.
            int delLine = ((DataGrid)sender).SelectedIndex;
            RemoveRecord();
            // If no row is left at the old index, the catch ignores any resulting error.
            try { ((DataGrid)sender).SelectedIndex = delLine; }
            catch { }
         }
      }

      /// <summary>
      /// Обработчик события добавления записи в таблицу( по кнопке "Добавить")
      /// </summary>
      private void AddRecord(object sender, RoutedEventArgs e)
      {
         
         // Empty text adds nothing. The text box keeps its content after an add.
         if (txtTask.Text != "" && txtTask.Text != null)
            if ((TaskControl.Categories)(listCategories.SelectedItem) == TaskControl.Categories.Notes)
            {
               // Notes and projects take the whole line as it stands; only task lines go through
               // the marker parser in AddTask.
               tasks.AddNote(txtTask.Text);
               tasks.SerializeToXml();
               listNotes.Items.Refresh();
            }
            else if ((TaskControl.Categories)(listCategories.SelectedItem) == TaskControl.Categories.Projects)
            {
               tasks.AddProject(txtTask.Text);
               tasks.SerializeToXml();
               listProjects.Items.Refresh();
            }
            else
            {
               AddTask(txtTask.Text);
               // Save and rebuild run even when AddTask reported an error and added nothing.
               tasks.SerializeToXml();
               RefreshListOfTasks();
            }
      }

      /// <summary>
      /// Обработчик события нажатия на чекбокс в таблице задач
      /// </summary>
      private void listTasksCheckBox_Checked(object sender, RoutedEventArgs e)
      {
         // Ticking a task's check box removes the task of the check box's own row.
         tasks.RemoveTask((Task)((CheckBox)sender).DataContext);
         // The grid is rebuilt, because it does not follow the store on its own.
         RefreshListOfTasks();
      }

      /// <summary>
      /// Обработчик события нажатия на чекбокс в таблице заметок
      /// </summary>
      private void listNotesCheckBox_Checked(object sender, RoutedEventArgs e)
      {
         // The ticked row is selected first, because RemoveRecord removes whatever is selected in
         // the grid of the current category.
         listNotes.SelectedItem = ((CheckBox)sender).DataContext;
         int delLine = listNotes.SelectedIndex;
         RemoveRecord();
         try { listNotes.SelectedIndex = delLine; }
         catch { }
      }

      /// <summary>
      /// Обработчик события нажатия на чекбокс в таблице проектов
      /// </summary>
      private void listProjectsCheckBox_Checked(object sender, RoutedEventArgs e)
      {
         listProjects.SelectedItem = ((CheckBox)sender).DataContext;
         int delLine = listProjects.SelectedIndex;
         RemoveRecord();
         try { listProjects.SelectedIndex = delLine; }
         catch { }
      }

      /// <summary>
      /// Обработчик события выделения другой категории
      /// </summary>
      private void ChangeCategorySelection(object sender, SelectionChangedEventArgs e)
      {
         // Every later change takes the new category from AddedItems[0]. Each branch shows one
         // grid, selects its last row if it has any, focuses the input and saves.
         if (firstRun) {
            firstRun = false;
         } else if ((TaskControl.Categories)e.AddedItems[0] == TaskControl.Categories.Notes)
         {
            listTasks.Visibility = System.Windows.Visibility.Collapsed;
            listProjects.Visibility = System.Windows.Visibility.Collapsed;
            listNotes.Visibility = System.Windows.Visibility.Visible;
            listNotes.Items.Refresh();
            if (listNotes.Items.Count != 0) listNotes.SelectedIndex = listNotes.Items.Count - 1;
            txtTask.Focus();
            tasks.SerializeToXml();
         }
         else if ((TaskControl.Categories)e.AddedItems[0] == TaskControl.Categories.Projects)
         {
            listTasks.Visibility = System.Windows.Visibility.Collapsed;
            listNotes.Visibility = System.Windows.Visibility.Collapsed;
            listProjects.Visibility = System.Windows.Visibility.Visible;
            listProjects.Items.Refresh();
            if (listProjects.Items.Count != 0) listProjects.SelectedIndex = listProjects.Items.Count - 1;
            txtTask.Focus();
            tasks.SerializeToXml();
         }
         else
         {
            listNotes.Visibility = System.Windows.Visibility.Collapsed;
            listProjects.Visibility = System.Windows.Visibility.Collapsed;
            listTasks.Visibility = System.Windows.Visibility.Visible;
            // Rebuilding filters the task store by the newly selected category, so the task grid
            // shows only that category's tasks.
            RefreshListOfTasks();
            if (listTasks.Items.Count != 0) listTasks.SelectedIndex = listTasks.Items.Count - 1;
            txtTask.Focus();
            tasks.SerializeToXml();
         }
      }

      /// <summary>
      /// Обработчик события нажатия на вариант вконтекстном меню
      /// </summary>
      private void contextMenuItem_Click(object sender, RoutedEventArgs e)
      {
         // The header, a project name or a priority digit, is appended right after the marker just
         // typed. The caret is then moved to the end so typing goes on after it.
         txtTask.Text += ((MenuItem)sender).Header.ToString();
         txtTask.SelectionStart = txtTask.Text.Length;
      }

      /// <summary>
      /// Обработчик события клик по иконке в области уведомлений
      /// </summary>
      private void notifyIcon_Click(object sender, EventArgs e)
      {
         // A click restores a minimized window and minimizes a normal or maximized one.
         if (WindowState == WindowState.Minimized)
         {
            WindowState = WindowState.Normal;
         }
         else if ((WindowState == WindowState.Normal) || (WindowState == WindowState.Maximized))
         {
            WindowState = WindowState.Minimized;
         }

      }

      /// <summary>
      /// Обработчик события закрытия программы
      /// </summary>
      private void MyWindow_Closing(object sender, CancelEventArgs e)
      {
         // The icon is hidden and disposed before the store is saved.
         notifyIcon.Visible = false;
         notifyIcon.Dispose();
         tasks.SerializeToXml();
      }

      /// <summary>
      /// Обработчик события нажатия на кнопку "Сохранить изменения"
      /// </summary>
      private void btnSaveChanges_Click(object sender, RoutedEventArgs e)
      {
         // Reads the edited values from the details template of the selected row back into the
         // task object. An emptied date picker gives the default of a line without that part.
         DataGridRow row = (DataGridRow)listTasks.ItemContainerGenerator.ContainerFromItem(listTasks.SelectedItem);
         DataGridDetailsPresenter details = this.FindVisualChild<DataGridDetailsPresenter>(row);
         DataTemplate dT = details.ContentTemplate;
         TextBox txt = (TextBox)dT.FindName("txtContent", details);
         ComboBox cboxProject = (ComboBox)dT.FindName("cboxProject", details);
         ComboBox cboxPriority = (ComboBox)dT.FindName("cboxPriority", details);
         ComboBox cboxCategory = (ComboBox)dT.FindName("cboxCategory", details);
         TextBox txtNote = (TextBox)dT.FindName("txtNote", details);
         Microsoft.Windows.Controls.DateTimePicker dtpStartDate = (Microsoft.Windows.Controls.DateTimePicker)dT.FindName("dtpStartDate", details);
         Microsoft.Windows.Controls.DateTimePicker dtpEndDate = (Microsoft.Windows.Controls.DateTimePicker)dT.FindName("dtpEndDate", details);
         // Nothing is written to Tasks.xml here; the edit is saved by the next SerializeToXml
         // call, for example on a category switch or on closing.
         Task tmpTask = (Task)listTasks.SelectedItem;
         tmpTask.Content = txt.Text;
         tmpTask.Project = cboxProject.Text;
         tmpTask.Priority = (Task.Priorities)cboxPriority.SelectedItem;
         tmpTask.Category = (TaskControl.Categories)cboxCategory.SelectedItem;
         tmpTask.Note = txtNote.Text;
         tmpTask.StartDate = dtpStartDate.Value ?? DateTime.Now;
         tmpTask.EndDate = dtpEndDate.Value ?? DateTime.MinValue;
         // The task grid is rebuilt because a changed category can move the task out of the
         // category now shown.
         RefreshListOfTasks();
      }

      /// <summary>
      /// Обработчик события изменения в таблице задач
      /// </summary>
      private void listTasks_LoadingRowDetails(object sender, DataGridRowDetailsEventArgs e)
      {
         // Fills the detail controls of the selected task by finding each named element inside the
         // row's details template.
         DataGridRow row = (DataGridRow)listTasks.ItemContainerGenerator.ContainerFromItem(listTasks.SelectedItem);
         DataGridDetailsPresenter details = this.FindVisualChild<DataGridDetailsPresenter>(row);
         DataTemplate dT = details.ContentTemplate;
         TextBox txtContent = (TextBox)dT.FindName("txtContent", details);
         ComboBox cboxProject = (ComboBox)dT.FindName("cboxProject", details);
         ComboBox cboxPriority = (ComboBox)dT.FindName("cboxPriority", details);
         ComboBox cboxCategory = (ComboBox)dT.FindName("cboxCategory", details);
         TextBox txtNote = (TextBox)dT.FindName("txtNote", details);
         Microsoft.Windows.Controls.DateTimePicker dtpStartDate = (Microsoft.Windows.Controls.DateTimePicker)dT.FindName("dtpStartDate", details);
         Microsoft.Windows.Controls.DateTimePicker dtpEndDate = (Microsoft.Windows.Controls.DateTimePicker)dT.FindName("dtpEndDate", details);
         txtContent.Text = ((Task)listTasks.SelectedItem).Content;
         txtNote.Text = ((Task)listTasks.SelectedItem).Note;
         dtpStartDate.Value = ((Task)listTasks.SelectedItem).StartDate;
         dtpEndDate.Value = ((Task)listTasks.SelectedItem).EndDate;
         // Project choices come straight from the store's project list; the category and priority
         // boxes below are filled from their enum ranges in numeric order.
         cboxProject.ItemsSource = tasks.ProjectList;
         cboxProject.SelectedItem = ((Task)listTasks.SelectedItem).Project;
         for (TaskControl.Categories c = 0; c <= TaskControl.Categories.Notes; c++) cboxCategory.Items.Add(c);
         cboxCategory.SelectedItem = ((Task)listTasks.SelectedItem).Category;
         for (Task.Priorities p = Task.Priorities.nothing; p <= Task.Priorities.high; p++) cboxPriority.Items.Add(p);
         cboxPriority.SelectedItem = ((Task)listTasks.SelectedItem).Priority;
      }

      /// <summary>
      /// Обработчик события для кнопки "Календарь"
      /// </summary>
      private void btnCalendar_Click(object sender, RoutedEventArgs e)
      {
         // Appends the date's default string form, which AddTask later reads back with
         // DateTime.Parse. For example, ";" followed by a chosen date becomes the text of the ';'
         // piece.
         if (calendar1.Value.HasValue)
         {
            txtTask.Text += calendar1.Value.Value;
            txtTask.SelectionStart = txtTask.Text.Length;
         }

         // The calendar and its button are hidden whether or not a date was chosen.
         calendar1.Visibility = System.Windows.Visibility.Hidden;
         btnCalendar.Visibility = System.Windows.Visibility.Hidden;
      }

      /// <summary>
      /// Обработчик события изменение размеров окна
      /// </summary>
      private void MyWindow_SizeChanged(object sender,SizeChangedEventArgs e) {

         // The content column takes the window width minus the priority and project columns and a
         // fixed 32. For example, a width of 800 with columns of 60 and 100 gives 608.
         listTasksColumnContent.Width = MyWindow.Width - listTasksColumnPriority.Width.Value - listTasksColumnProject.Width.Value - 20 - 12;
         listNotesColumn.Width = MyWindow.Width - 20 - 12;
         listProjectsColumn.Width = MyWindow.Width - 20 - 12;
      }

      #endregion

      #region Support methods

      /// <summary>
      /// Поиск дочернего визуального элемента
      /// </summary>
      private childItem FindVisualChild<childItem>(DependencyObject obj)
        where childItem : DependencyObject
      {
         // Depth-first search over the visual tree that returns the first match in pre-order. It
         // returns null when no descendant has the requested type.
         for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
         {
            DependencyObject child = VisualTreeHelper.GetChild(obj, i);
            if (child != null && child is childItem)
               return (childItem)child;
            else
            {
               childItem childOfChild = FindVisualChild<childItem>(child);
               if (childOfChild != null)
                  return childOfChild;
            }
         }
         return null;
      }

      private void RefreshListOfTasks()
      {
         // Clears the grid and adds each stored task whose Category equals the selected category.
         listTasks.Items.Clear();
         foreach (Task task in tasks.TaskList)
            if (task.Category == (TaskControl.Categories)(listCategories.SelectedItem))
               listTasks.Items.Add(task);
      }

      /// <summary>
      /// Удаление пробелов вначале и в конце строки
      /// </summary>
      private string DeleteWhiteSpace(string str)
      {
         // Trailing whitespace is cut by truncating at each whitespace index. Leading whitespace
         // is removed one character at a time, with i-- checking the same index again. For
         // example, "  ab " becomes "ab", and an all-space string becomes empty.
         for (int i = str.Length - 1; i >= 0; i--)
            if (char.IsWhiteSpace(str[i])) str = str.Remove(i);
            else break;
         for (int i = 0; i < str.Length; i++)
            if (char.IsWhiteSpace(str[i])) { str = str.Remove(i, 1); i--; }
            else break;
         return str;
      }

      private void AddTask(string originalString)
      {
         // This working copy is consumed by the marker scan, while the untouched originalString is
         // split further down.
         string stringFromLine = originalString;
         try
         {
            string ProjectName = "", Note = "", Content = "";
            DateTime StartDate = DateTime.Now;
            DateTime EndDate = DateTime.MinValue;
            Task.Priorities priority = Task.Priorities.nothing;
            TaskControl.Categories category = (TaskControl.Categories)(listCategories.SelectedItem);
            // Symbols collects the marker characters in the order they appear, so Symbols[i] is
            // the marker in front of strings[i] after the split below. The text in front of the
            // first marker is treated as task content by giving it a "_" marker. For
            // "Buy milk !Home №2", Symbols becomes "_!№". When the line starts with a marker that
            // text is empty, and a later "_" part sets the content.
            string Symbols = "_";
            char[] splitSymbols = { '_', '!', '"', '№', ';', '%' };
            // Each pass cuts the line up to and including the next marker. Once no marker is left,
            // IndexOfAny and LastIndexOfAny both return -1, so the loop runs once more. Remove(0,
            // -1) then throws and the catch ends the loop. A line with no markers never enters the
            // loop, and Symbols stays "_".
            for (int i = 0; i <= stringFromLine.LastIndexOfAny(splitSymbols); i = stringFromLine.IndexOfAny(splitSymbols))
            {
               try
               {
                  stringFromLine = stringFromLine.Remove(0, stringFromLine.IndexOfAny(splitSymbols));
                  Symbols += stringFromLine[0];
                  stringFromLine = stringFromLine.Remove(0, 1);
               }
               catch
               {
                  break;
               }
            }


            // Splitting the same line on the same markers gives the leading text and one piece per
            // marker, for example "Buy milk ", "Home " and "2", which pair up with "_", "!" and "№".
            string[] strings = originalString.Split(splitSymbols);
            // Each piece is trimmed before it is paired, so "Home " becomes "Home".
            for (int i = 0; i < strings.Length; i++) strings[i] = DeleteWhiteSpace(strings[i]);
            string[] checkStrings = new string[strings.Length];
            for (int i = 0; i < strings.Length; i++)
            {
               // The marker is put back in front of its piece, for example "!" and "Home" give
               // "!Home". This makes index 0 exist even for an empty piece.
               checkStrings[i] = Symbols[i] + strings[i];
            }
            // A later piece with the same marker overwrites an earlier one; for "a !x !y" the
            // project is "y".
            for (int i = 0; i < checkStrings.Length; i++)
            {
               if (checkStrings[i][0] == '_') Content = checkStrings[i].Substring(1);
               else if (checkStrings[i][0] == '!') ProjectName = checkStrings[i].Substring(1);
               else if (checkStrings[i][0] == '"') Note = checkStrings[i].Substring(1);
               else if (checkStrings[i][0] == '№')
               {
                  // Only the first character after '№' counts, so "№23" gives medium and any
                  // non-digit gives nothing. A bare "№" makes index 1 out of range, and the outer
                  // catch then rejects the whole line.
                  switch (checkStrings[i][1])
                  {
                     case '0':
                        priority = Task.Priorities.nothing;
                        break;
                     case '1':
                        priority = Task.Priorities.low;
                        break;
                     case '2':
                        priority = Task.Priorities.medium;
                        break;
                     case '3':
                        priority = Task.Priorities.high;
                        break;
                     default:
                        priority = Task.Priorities.nothing;
                        break;
                  }
               }
               else if (checkStrings[i][0] == ';')
               {
                  // DateTime.Parse uses the current culture; text it cannot read throws and no
                  // task is added.
                  StartDate = DateTime.Parse(checkStrings[i].Substring(1));
               }
               else if (checkStrings[i][0] == '%')
               {
                  EndDate = DateTime.Parse(checkStrings[i].Substring(1));
               }

            }

            tasks.AddTask(Content, StartDate, EndDate, ProjectName, category, priority, Note);
         }
         catch
         {
            // Any failure while parsing or adding shows "Error!", and no task is added for the
            // line.
            System.Windows.MessageBox.Show("Error!");
         }
      }

      #endregion

   }
}
