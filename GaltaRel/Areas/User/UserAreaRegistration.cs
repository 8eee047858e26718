using System.Web.Mvc;

namespace GaltaRel.Areas.User
{
    public class UserAreaRegistration : AreaRegistration 
    {
        /// <summary>
        /// Added as the area token to every route registered here.
        /// </summary>
        public override string AreaName 
        {
            get 
            {
                return "User";
            }
        }

        /// <summary>
        /// Routes are tried in the order added and the first match wins, so fixed paths come before
        /// the patterns at the end.
        /// </summary>
        public override void RegisterArea(AreaRegistrationContext context) 
        {
            // Each fixed URL has no parameters and matches only that exact path. Route names must
            // be unique or registration throws.
            context.MapRoute(
                "index", // Route name
                "index", // URL with parameters
                new { controller = "Home", action = "Index" } // Parameter defaults
            );

            context.MapRoute(
                "home-thankyou", // Route name
                "home-thankyou", // URL with parameters
                new { controller = "Home", action = "Thankyou" } // Parameter defaults
            ); 
            
            context.MapRoute(
                "log-in", // Route name
                "log-in", // URL with parameters
                new { controller = "Investors", action = "Login" } // Parameter defaults
            );
            context.MapRoute(
               "investorlog-in", // Route name
               "investorlog-in", // URL with parameters
               new { controller = "Investors", action = "InvestorLogin" } // Parameter defaults
           );

            context.MapRoute(
               "investors-reg", // Route name
               "investors-reg", // URL with parameters
               new { controller = "Investors", action = "Index" } // Parameter defaults
           ); 
            context.MapRoute(
               "contact-us", // Route name
               "contact-us", // URL with parameters
               new { controller = "Home", action = "ContactUsNew" } // Parameter defaults
           );
            context.MapRoute(
               "profile", // Route name
               "profile", // URL with parameters
               new { controller = "Investors", action = "EditCustomerProfile" } // Parameter defaults
           );
            context.MapRoute(
              "documents", // Route name
              "documents", // URL with parameters
              new { controller = "Investors", action = "CustomerDocuments" } // Parameter defaults
          );

            context.MapRoute(
             "mou", // Route name
             "mou", // URL with parameters
             new { controller = "Investors", action = "CustomerMOU" } // Parameter defaults
         );
            context.MapRoute(
              "thankyou", // Route name
              "thankyou", // URL with parameters
              new { controller = "Investors", action = "Thankyou" } // Parameter defaults
          );
            context.MapRoute(
                           "profle-thankyou", // Route name
                           "profle-thankyou", // URL with parameters
                           new { controller = "Investors", action = "ProfileThankyou" } // Parameter defaults
                       );
            context.MapRoute(
                           "profle-docthankyou", // Route name
                           "profle-docthankyou", // URL with parameters
                           new { controller = "Investors", action = "ProfileDocumentThankyou" } // Parameter defaults
                       );

            context.MapRoute(
                           "signup", // Route name
                           "signup", // URL with parameters
                           new { controller = "Investors", action = "SignUp" } // Parameter defaults
                       );
            // Uses the same InvestorLogin action as investorlog-in, so both addresses show the
            // same page.
            context.MapRoute(
                          
                          "invest-now", // Route name
                          "invest-now", // URL with parameters
                          new { controller = "Investors", action = "InvestorLogin" }
                          
                      );
            context.MapRoute(
                          "invest-final", // Route name
                          "invest-final", // URL with parameters
                          new { controller = "Investors", action = "InvestorLoginFinal" }

                      );
            context.MapRoute(
               "invest-view", // Route name
               "invest-view", // URL with parameters
               new { controller = "Investors", action = "InvestorLoginFinalViewMode" }

           );
            context.MapRoute(
                          "terms-conditions", // Route name
                          "terms-conditions", // URL with parameters
                          new { controller = "Investors", action = "TermsConditions" }

                      ); 
            // PageUrl has no default, so "p" alone does not match. Exactly one segment after "p/"
            // reaches GetPageDetails as PageUrl.
            context.MapRoute(
                            "innerpage-details1", // Route name
                            "p/{PageUrl}", // URL with parameters
                           new { controller = "PageDetails", action = "GetPageDetails" } // no optional parameters
                        );
            // Kept last as the catch-all. With no default controller, the URL must name one, and
            // the action falls back to Index.
            context.MapRoute(
                "User_default",
                "User/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
