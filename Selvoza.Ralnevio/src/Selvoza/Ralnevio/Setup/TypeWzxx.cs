/*
 * Holds a material code and name pair, and returns only the name from ToString, so a display that
 * uses ToString shows the name and not the code.
 */
namespace Selvoza.Ralnevio.Setup
{
     class TypeWzxx
    {
        /// <summary>
         /// 物资代码
        /// </summary>
         private string wzdm;

         public string WZDM
         {
             get { return wzdm; }
             set { wzdm = value; }
         }
         /// <summary>
         /// 物资名称
         /// </summary>
         private string wzmc;

         public string WZMC
         {
             get { return wzmc; }
             set { wzmc = value; }
         }

         public override string ToString()
         {
             return this.wzmc;
         }
    }
}
