using System;
using System.Xml.Serialization;
using SDKGartaFen.Entities;
using BO.GartaFen.Entities;
using BO.GartaFen.Services;
using static BO.GartaFen.ValueObjects.Enums;

public static class ThemeMapper
{
		public static Tema MapTheme(CPayApiTema apiObj)
		{
			// A null API object maps to null and skips ApplyRedirectUrl.
			if (apiObj == null) return null;

			var dbObj = new Tema
			{
				Id = apiObj.Id,
				Nome = apiObj.Nome,
				Descricao = apiObj.Descricao,
				Data = apiObj.Data ?? DateTime.Now,
				Path = apiObj.Path,
				Hash = apiObj.Hash,
				ShouldUseWhitelabelUrl = apiObj.ShouldUseWhitelabelUrl ?? false,
				WhitelabelUrl = apiObj.WhitelabelUrl
			};
			// Uses the current Aplicacao.Tema, not the object just mapped.
			ApplyRedirectUrl();

			return dbObj;
		}
		public static void ApplyRedirectUrl()
		    {
			      // Whitelabel on with an empty URL gives QuadaNex, with a URL gives WhitelabelUrl; no
			      // theme or flag off gives QuadaNex (the default page).
			      if ((Aplicacao.Tema != null) && Aplicacao.Tema.ShouldUseWhitelabelUrl)
			    			    		Aplicacao.RedirectUrl = string.IsNullOrEmpty(Aplicacao.Tema.WhitelabelUrl) ? RedirectButtonUrl.QuadaNex : RedirectButtonUrl.WhitelabelUrl;
			      else
			    			    		Aplicacao.RedirectUrl = RedirectButtonUrl.QuadaNex;
		}
}
