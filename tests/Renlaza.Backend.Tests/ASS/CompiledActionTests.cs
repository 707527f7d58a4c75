/*
 * Checks the ExecuteCode rule action. IRule.GetMethod compiles a C# snippet for the article type,
 * and the result is stored as the rule's assembly parameter. Adding an open article should then
 * run the snippet on that article and save its changes, which the test reads back from the DW
 * table.
 */
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Modules;
using Renlaza.ASS.Data.Context;
using Renlaza.ASS.Entities;
using Renlaza.ASS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASS
{
    public class CompiledActionTests
    {
        [Fact]
        public void ExecuteCode_RunsTheRulesCompiledCodeOnTheArticle_AndSavesIt()
        {
            using (var suite = new Suite())
            {
                int type = Suite.Model(RenlazaType.Article);
                var (project, open, closed) = suite.Project(RenlazaType.Article);
                // The closed state's id is spliced into the snippet's text. The code prefixes the
                // title and sets that state, so "VPN" should be stored as "Revisado: VPN" in the
                // closed state.
                var code = suite.Container.Resolve<IRule>().GetMethod("context.Title = \"Revisado: \" + context.Title; context.StateId = " + closed + ";", RenlazaType.Article);
                suite.Rule(RenlazaType.Article, type, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.ExecuteCode, (CompiledAction.PARAMETER_ASSEMBLY, code));

                var article = suite.Container.Resolve<IArticle>().Add(new ArticleInfo { Title = "VPN", ProjectId = project, TypeId = type, StateId = open, ResponsibleId = suite.UserId });

                using (var db = new ASSContext())
                {
                    // Both changes must appear on the same DW row, which shows the snippet's
                    // result was saved as one write.
                    Assert.Contains(db.ArticlesDW.Where(x => x.Id == article.Id).ToList(), x => x.Title == "Revisado: VPN" && x.StateId == closed);
                }
            }
        }
    }
}
