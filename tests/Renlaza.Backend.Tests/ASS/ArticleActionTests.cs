using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASS.Data.Context;
using Renlaza.ASS.Entities;
using Renlaza.ASS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASS
{
    public class ArticleActionTests
    {
        [Fact]
        public void UpdateItemArticle_OfARuleOfTheArticlesType_ChangesTheArticleWhoseConditionHolds()
        {
            using (var suite = new Suite())
            {
                int type = Suite.Model(RenlazaType.Article);
                var (project, open, closed) = suite.Project(RenlazaType.Article);
                suite.Rule(RenlazaType.Article, type, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.UpdateItemArticle, ("stateId", closed.ToString()));

                var article = suite.Container.Resolve<IArticle>().Add(new ArticleInfo { Title = "VPN", ProjectId = project, TypeId = type, StateId = open, ResponsibleId = suite.UserId });

                using (var db = new ASSContext())
                {
                    Assert.Contains(db.ArticlesDW.Where(x => x.Id == article.Id).ToList(), x => x.StateId == closed);
                }
            }
        }
    }
}
