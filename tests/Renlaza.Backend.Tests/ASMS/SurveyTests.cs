/*
 * Checks survey configurations: adding and removing respondent users, and issuing a survey token
 * when an item reaches the configuration's start state. That token is issued both on a direct call
 * and when a request is created through IItems. NewConfig builds an active configuration for
 * Incidents and a given model, with start status 5. After a configuration is added through
 * ISurvey, the tests read its Id and SurveyId.
 */
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class SurveyTests
    {
        /// <summary>
        /// Start status 5 is the state the AddbyItem test passes to trigger a survey; any other
        /// state gives no token.
        /// </summary>
        private static SurveyConfigInfo NewConfig(int model) =>
            new SurveyConfigInfo { Name = "Satisfaccion", Title = "¿Cómo le atendimos?", Type = RenlazaType.Incidents, ModelId = model, StartStatusId = 5, IsActive = true };

        [Fact]
        public void AddUser_MakesTheUserARespondent_ListUsersGivesThem_DeleteUserRemovesThem()
        {
            int project = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                // The unique suffix keeps user names distinct across runs.
                var user = new UserInfo { Name = "Karen", UserName = "karen" + Unique.Id(), IsActive = true };
                var other = new UserInfo { Name = "Karla", UserName = "karla" + Unique.Id(), IsActive = true };
                container.Resolve<IUser>().Add(user, project, RenlazaType.Client);
                container.Resolve<IUser>().Add(other, project, RenlazaType.Client);
                var surveys = container.Resolve<ISurvey>();
                var config = NewConfig(Unique.Id());
                surveys.Add(config);

                surveys.AddUser(config.Id, user.Id, RenlazaType.Client);
                Assert.Equal(new[] { user.Id }, surveys.ListUsers(config.Id).Select(x => x.Id));
                // The search for "Kar" is expected to return only Karla, leaving out Karen, who is
                // already a respondent.
                Assert.Equal(new[] { other.Id }, surveys.SearchUsers("Kar", config.Id, RenlazaType.Client, project).Select(x => x.Id));

                surveys.DeleteUser(config.Id, user.Id);
                Assert.Empty(surveys.ListUsers(config.Id));
            }
        }

        [Fact]
        public void AddbyItem_SendsTheModelsSurveyOnceWhenTheCaseReachesItsStartState()
        {
            int model = Unique.Id(), item = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var surveys = container.Resolve<ISurvey>();
                var config = NewConfig(model);
                surveys.Add(config);

                // State 4 is not the configuration's start state 5, so no survey is sent and the
                // result is null.
                Assert.Null(surveys.AddbyItem(RenlazaType.Incidents, item, model, 4));
                string token = surveys.AddbyItem(RenlazaType.Incidents, item, model, 5);
                Assert.NotNull(token);
                // A second call for the same item and state returns the first token again, so the
                // survey is sent once.
                Assert.Equal(token, surveys.AddbyItem(RenlazaType.Incidents, item, model, 5));
                // The single respondent carries the item id as text in DataConcept.
                Assert.Equal(item.ToString(), surveys.GetRespondents(config.SurveyId.Value).Single().DataConcept);
                Assert.Equal("¿Cómo le atendimos?", surveys.ListbyItem(item, RenlazaType.Incidents).Single().Title);
            }
        }

        [Fact]
        public void AddingARequestInTheSurveysStartState_SavesItWithItsRespondent()
        {
            using (var suite = new Suite())
            {
                int model = Unique.Id();
                // suite.Project gives the project and the model's open state; the third value is
                // not used.
                var (project, open, _) = suite.Project(RenlazaType.Request, model);
                var surveys = suite.Container.Resolve<ISurvey>();
                var config = new SurveyConfigInfo { Name = "Satisfaccion", Title = "¿Cómo le atendimos?", Type = RenlazaType.Request, ModelId = model, StartStatusId = open, IsActive = true };
                surveys.Add(config);

                // The request is created already in the survey's start state, and the returned
                // item carries its SurveyToken.
                var item = suite.Container.Resolve<IItems>().Add(new ItemInfo { Type = RenlazaType.Request, Subject = "Cuenta de correo", ProjectId = project, ModelId = model, StateId = open });

                // The respondent is found by the item id in DataConcept, and its token must match
                // the one on the item.
                Assert.Equal(item.SurveyToken, surveys.GetRespondents(config.SurveyId.Value).Single(x => x.DataConcept == item.Id.ToString()).Token);
            }
        }
    }
}
